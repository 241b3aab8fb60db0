// Stand-in for the shipping engine (com.nortetor.*): holds the program's Preferences.
namespace com.nortetor.cordage.config
{
    public class PreferencesProvider
    {
        private static readonly PreferencesProvider instance = new PreferencesProvider();
        private static Preferences preferences;

        public static PreferencesProvider getInstance()
        {
            return instance;
        }

        public static Preferences getPreferences()
        {
            return preferences;
        }

        public void setPreferences(Preferences value)
        {
            preferences = value;
        }
    }
}
