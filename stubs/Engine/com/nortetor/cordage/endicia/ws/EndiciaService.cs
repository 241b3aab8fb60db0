// Stand-in for the shipping engine (com.nortetor.*): the Endicia account service. The stand-in signs nobody up.
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace com.nortetor.cordage.endicia.ws
{
    public static class EndiciaService
    {
        /// <summary>Opens an Endicia account and gives its number; the stand-in cannot reach Endicia and throws.</summary>
        public static DBString signUp(OrderAddress contactAddress, EndiciaUserSignUpRequest.SecuritySettings securitySettings,
            EndiciaUserSignUpRequest.PaymentSettings paymentSettings, bool testEnvironment)
        {
            throw new EndiciaException("Endicia cannot be reached: no account was opened.");
        }
    }
}
