// Stand-in for the shipping engine (com.nortetor.*): the Visible REST client; the stand-in cannot reach Visible.
namespace com.nortetor.cordage.visible
{
    public class VisibleRestApi
    {
        public VisibleRestApi(VisibleAccount account)
        {
        }

        /// <summary>Checking the sign-in reaches Visible: throws, the account is never accepted.</summary>
        public void checkLogin()
        {
            throw new java.lang.Exception("Visible cannot be reached from this build: the sign-in was not checked.");
        }
    }
}
