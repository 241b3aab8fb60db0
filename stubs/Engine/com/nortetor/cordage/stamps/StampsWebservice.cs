// Stand-in for the shipping engine (com.nortetor.*): the Stamps.com web service client; the stand-in cannot reach Stamps.com.
using com.nortetor.cordage.stamps.ws;
using com.nortetor.orders;

namespace com.nortetor.cordage.stamps
{
    public class StampsWebservice
    {
        private const string Unreachable = "Stamps.com cannot be reached from this build.";

        /// <summary>Signing up reaches Stamps.com: throws StampsException, no account is made.</summary>
        public RegisterAccountResult registerAccount(StampsSignUpOptions.StampsAccountType accountType, CredentialsSettings credentials,
            OrderAddress contactAddress, CreditCardSettings creditCard, StampsSignUpOptions.StampsPromoCode promoCode)
        {
            throw new StampsException(Unreachable);
        }

        /// <summary>The link is made by Stamps.com for the signed-in account: throws StampsException.</summary>
        public string getUpdatePaymentInformationLink()
        {
            throw new StampsException(Unreachable);
        }

        // registerAccount reaches no server, so these settings are taken and never read: nothing is kept.

        public class CredentialsSettings
        {
            public CredentialsSettings(string username, string password, StampsSignUpOptions.StampsSecurityQuestion securityQuestion1, string answer1,
                StampsSignUpOptions.StampsSecurityQuestion securityQuestion2, string answer2)
            {
            }
        }

        public class CreditCardSettings
        {
            public CreditCardSettings(OrderAddress billingAddress, string number, string securityCode, StampsSignUpOptions.StampsCreditCardType type,
                string holderName, string expirationMonth, string expirationYear)
            {
            }
        }

        public class RegisterAccountResult
        {
            public bool isSuccess;
            public string suggestedUsername;
        }
    }
}
