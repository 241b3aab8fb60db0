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

        public class CredentialsSettings
        {
            public readonly string username;
            public readonly string password;
            public readonly StampsSignUpOptions.StampsSecurityQuestion securityQuestion1;
            public readonly string answer1;
            public readonly StampsSignUpOptions.StampsSecurityQuestion securityQuestion2;
            public readonly string answer2;

            public CredentialsSettings(string username, string password, StampsSignUpOptions.StampsSecurityQuestion securityQuestion1, string answer1,
                StampsSignUpOptions.StampsSecurityQuestion securityQuestion2, string answer2)
            {
                this.username = username;
                this.password = password;
                this.securityQuestion1 = securityQuestion1;
                this.answer1 = answer1;
                this.securityQuestion2 = securityQuestion2;
                this.answer2 = answer2;
            }
        }

        public class CreditCardSettings
        {
            public readonly OrderAddress billingAddress;
            public readonly string number;
            public readonly string securityCode;
            public readonly StampsSignUpOptions.StampsCreditCardType type;
            public readonly string holderName;
            public readonly string expirationMonth;
            public readonly string expirationYear;

            public CreditCardSettings(OrderAddress billingAddress, string number, string securityCode, StampsSignUpOptions.StampsCreditCardType type,
                string holderName, string expirationMonth, string expirationYear)
            {
                this.billingAddress = billingAddress;
                this.number = number;
                this.securityCode = securityCode;
                this.type = type;
                this.holderName = holderName;
                this.expirationMonth = expirationMonth;
                this.expirationYear = expirationYear;
            }
        }

        public class RegisterAccountResult
        {
            public bool isSuccess;
            public string suggestedUsername;
        }
    }
}
