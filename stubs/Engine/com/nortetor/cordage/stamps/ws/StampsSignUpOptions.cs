// Stand-in for the shipping engine (com.nortetor.*): the choices of a Stamps.com sign-up (account type, security question, card type, promo code).
using System;
using System.Linq;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.stamps.ws
{
    public static class StampsSignUpOptions
    {
        public abstract class Option
        {
            private readonly string _description;

            protected Option(string description)
            {
                _description = description;
            }

            public string getDescription() => _description;

            public override string ToString() => _description;
        }

        /// <summary>The constants of one choice, looked up by description.</summary>
        public sealed class Values<T> where T : Option
        {
            private readonly T[] _all;

            internal Values(params T[] all)
            {
                _all = all;
            }

            /// <summary>Null when no constant has the description.</summary>
            public T getByDescription(DBString description) =>
                _all.FirstOrDefault(option => string.Equals(option.getDescription(), description?.toString(null), StringComparison.Ordinal));

            public DBString[] toDBStrings() => _all.Select(option => DBString.of(option.getDescription())).ToArray();
        }

        public sealed class StampsAccountType : Option
        {
            public static readonly StampsAccountType INDIVIDUAL = new StampsAccountType("Individual");
            public static readonly StampsAccountType HOME_OFFICE = new StampsAccountType("Home Office");
            public static readonly StampsAccountType BUSINESS = new StampsAccountType("Business");

            public static readonly Values<StampsAccountType> values = new Values<StampsAccountType>(INDIVIDUAL, HOME_OFFICE, BUSINESS);

            private StampsAccountType(string description) : base(description)
            {
            }
        }

        public sealed class StampsSecurityQuestion : Option
        {
            public static readonly StampsSecurityQuestion MOTHERS_MAIDEN_NAME = new StampsSecurityQuestion("What is your mother's maiden name?");
            public static readonly StampsSecurityQuestion FIRST_PET = new StampsSecurityQuestion("What was the name of your first pet?");
            public static readonly StampsSecurityQuestion BIRTH_CITY = new StampsSecurityQuestion("In what city were you born?");

            public static readonly Values<StampsSecurityQuestion> values = new Values<StampsSecurityQuestion>(MOTHERS_MAIDEN_NAME, FIRST_PET, BIRTH_CITY);

            private StampsSecurityQuestion(string description) : base(description)
            {
            }
        }

        public sealed class StampsCreditCardType : Option
        {
            public static readonly StampsCreditCardType VISA = new StampsCreditCardType("Visa");
            public static readonly StampsCreditCardType MASTER_CARD = new StampsCreditCardType("MasterCard");
            public static readonly StampsCreditCardType AMERICAN_EXPRESS = new StampsCreditCardType("American Express");
            public static readonly StampsCreditCardType DISCOVER = new StampsCreditCardType("Discover");

            public static readonly Values<StampsCreditCardType> values = new Values<StampsCreditCardType>(VISA, MASTER_CARD, AMERICAN_EXPRESS, DISCOVER);

            private StampsCreditCardType(string description) : base(description)
            {
            }
        }

        public sealed class StampsPromoCode : Option
        {
            public static readonly StampsPromoCode FREE_BUNDLE_ACCOUNT = new StampsPromoCode("Free bundle account");

            private StampsPromoCode(string description) : base(description)
            {
            }
        }
    }
}
