// Stand-in for the shipping engine (com.nortetor.*): the parts of an Endicia sign-up request (security and payment settings).
using System.Linq;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace com.nortetor.cordage.endicia.ws
{
    /// <summary>
    /// Holds the parts of an Endicia sign-up request: SecuritySettings and PaymentSettings, whose
    /// constructors and setContractId keep nothing; payment, billing and card types as fixed static
    /// instances; and CreditCardTypes, which finds the card whose description equals the given
    /// value's text, or gives null.
    /// </summary>
    public class EndiciaUserSignUpRequest
    {
        // EndiciaService.signUp reaches no server, so these settings are taken and never read: nothing is kept.

        public class SecuritySettings
        {
            public SecuritySettings(string passPhrase, string password, string securityQuestion, string answer)
            {
            }
        }

        public class PaymentSettings
        {
            public PaymentSettings(string creditCardNumber, CreditCardType creditCardType, string expirationMonth, string expirationYear,
                OrderAddress billingAddress, PaymentType paymentType, string checkingAccountNumber, string routingNumber, BillingType billingType)
            {
            }

            public void setContractId(string value)
            {
            }
        }

        public sealed class PaymentType
        {
            public static readonly PaymentType CREDIT_CARD = new PaymentType();
            public static readonly PaymentType CHECKING_ACCOUNT = new PaymentType();

            private PaymentType()
            {
            }
        }

        public sealed class BillingType
        {
            public static readonly BillingType TP = new BillingType();

            private BillingType()
            {
            }
        }

        public sealed class CreditCardType
        {
            public static readonly CreditCardType VISA = new CreditCardType("Visa");
            public static readonly CreditCardType MASTER_CARD = new CreditCardType("MasterCard");
            public static readonly CreditCardType AMERICAN_EXPRESS = new CreditCardType("American Express");
            public static readonly CreditCardType DISCOVER = new CreditCardType("Discover");

            /// <summary>All card types, looked up by description.</summary>
            public static readonly CreditCardTypes values = new CreditCardTypes(VISA, MASTER_CARD, AMERICAN_EXPRESS, DISCOVER);

            private readonly string description;

            private CreditCardType(string description)
            {
                this.description = description;
            }

            public string getDescription() => description;
        }

        /// <summary>The card types (CreditCardType.values).</summary>
        public sealed class CreditCardTypes
        {
            private readonly CreditCardType[] types;

            internal CreditCardTypes(params CreditCardType[] types)
            {
                this.types = types;
            }

            /// <summary>The card type with that description; null when there is none.</summary>
            public CreditCardType getByDescription(DBType description) => types.FirstOrDefault(t => t.getDescription() == description?.toString());
        }
    }
}
