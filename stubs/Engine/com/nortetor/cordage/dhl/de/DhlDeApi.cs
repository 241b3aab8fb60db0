// Stand-in for the shipping engine (com.nortetor.*): the Deutsche Post DHL web service. The stand-in reaches no carrier.
namespace com.nortetor.cordage.dhl.de
{
    public class DhlDeApi
    {
        public DhlDeApi(DhlDeAccount account)
        {
        }

        /// <summary>The service version, which only a signed-in account gets; the stand-in cannot ask and throws.</summary>
        public string getVersion()
        {
            throw new java.lang.Exception("The Deutsche Post DHL service cannot be reached: the account was not checked.");
        }
    }
}
