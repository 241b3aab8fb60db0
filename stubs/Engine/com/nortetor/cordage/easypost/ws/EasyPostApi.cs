// Stand-in for the shipping engine (com.nortetor.*): the EasyPost web service for an account. The stand-in reaches no carrier.
namespace com.nortetor.cordage.easypost.ws
{
    public class EasyPostApi
    {
        /// <summary>The real service reads the account's carrier account ids here; the stand-in leaves them as they are.</summary>
        public EasyPostApi(EasyPostAccount account)
        {
        }

        /// <summary>Scan forms (manifests) for the shipped orders; none, as EasyPost cannot be reached.</summary>
        public java.util.List createManifest(java.util.List orders) => new java.util.ArrayList();
    }
}
