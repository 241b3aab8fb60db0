// Stand-in for the shipping engine (com.nortetor.*): the lowest message severity shown to the user (Preferences.getUserSeverityLevel()).
namespace com.nortetor.cordage.config
{
    public sealed class UserSeverityLevel
    {
        private readonly int level;

        public UserSeverityLevel(int level)
        {
            this.level = level;
        }

        public int toInt() => level;
    }
}
