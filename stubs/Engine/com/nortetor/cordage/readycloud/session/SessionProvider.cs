// Stand-in for the shipping engine (com.nortetor.*): holds the session the program sets after sign-in; it starts with none and makes none.
using com.nortetor.cordage.readycloud.models;

namespace com.nortetor.cordage.readycloud.session
{
    public class SessionProvider
    {
        private static Session _current;

        /// <summary>The session last set; null until the program sets one.</summary>
        public static Session getCurrent() => _current;

        public static void setCurrent(string userId, string token, Organization organization)
        {
            _current = new Session(userId, token, organization);
        }
    }
}
