// Stand-in for the shipping engine (com.nortetor.*): the Asendia web service. The stand-in reaches no carrier.
namespace com.nortetor.cordage.asendia.ws
{
    public class AsendiaApi
    {
        public AsendiaApi(AsendiaAccount account)
        {
        }

        /// <summary>Asks Asendia whether the account signs in; the stand-in cannot ask and throws.</summary>
        public bool isAccountValid()
        {
            throw new java.lang.Exception("The Asendia service cannot be reached: the account was not checked.");
        }
    }
}
