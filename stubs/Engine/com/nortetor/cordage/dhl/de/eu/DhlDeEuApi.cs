// Stand-in for the shipping engine (com.nortetor.*): the DHL parcel service for Europe. The stand-in reaches no carrier.
namespace com.nortetor.cordage.dhl.de.eu
{
    public class DhlDeEuApi
    {
        public DhlDeEuApi(DhlDeAccount account, DhlDeShipModule module)
        {
        }

        /// <summary>An access token for the account; the stand-in cannot ask for one and throws.</summary>
        public string getAccessToken()
        {
            throw new java.lang.Exception("The DHL parcel service cannot be reached: no access token was issued.");
        }
    }
}
