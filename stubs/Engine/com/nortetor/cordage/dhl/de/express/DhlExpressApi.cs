// Stand-in for the shipping engine (com.nortetor.*): the DHL Express web service. The stand-in reaches no carrier.
namespace com.nortetor.cordage.dhl.de.express
{
    public class DhlExpressApi
    {
        public DhlExpressApi(DhlDeAccount account)
        {
        }

        /// <summary>Asks DHL Express whether the account signs in; the stand-in cannot ask and throws.</summary>
        public bool isAccountValid()
        {
            throw new java.lang.Exception("The DHL Express service cannot be reached: the account was not checked.");
        }
    }
}
