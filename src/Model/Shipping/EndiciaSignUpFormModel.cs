/*
 * Holds the fields of a postage-account sign-up form as plain settable properties, along with
 * read-only lists of choices for the security question, the card type, and the card expiration
 * month and year. The only derived value is UseBillingAddress, which is the inverse of
 * IsSameBillingAddress. The model itself does no validation: it compares no confirm fields, checks
 * no card data and enforces no required values. It only stores what is bound to it.
 */
using ReadyShipper.Constants;

namespace ReadyShipper.Model.Shipping
{
    public class EndiciaSignUpFormModel
    {
        public string Company { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// PassPhrase and Password each have a confirm twin, but nothing here compares the pairs;
        /// any match check has to happen where the form is submitted.
        /// </summary>
        public string PassPhrase { get; set; }
        public string PassPhraseConfirm { get; set; }
        public string Password { get; set; }
        public string PasswordConfirm { get; set; }
        public string SecurityQuestion { get; set; }
        public string Answer { get; set; }
        public string CCNumber { get; set; }
        public string CCType { get; set; }
        public string CCExpirationMonth { get; set; }
        public string CCExpirationYear { get; set; }
        /// <summary>
        /// UseCC and UseCA are independent flags with no setter logic, so both or neither can be
        /// true at once.
        /// </summary>
        public bool UseCC { get; set; }
        public bool UseCA { get; set; }
        public string RoutingNumber { get; set; }
        public string AccountNumber { get; set; }
        public bool CertifyChecked { get; set; }

        /// <summary>
        /// UseBillingAddress has no setter and reads as the opposite of this flag, so changing it
        /// means setting this property instead.
        /// </summary>
        public bool IsSameBillingAddress { get; set; }
        public bool UseBillingAddress { get { return !IsSameBillingAddress; } } // YES->NO, NO->YES
        public string BillingAddress1 { get; set; }
        public string BillingCity { get; set; }
        public string BillingState { get; set; }
        public string BillingPostalCode { get; set; }

        public bool FreeBundleAccount { get; set; }
        
        // Choices
        public string[] SecurityQuestionsList
        {
            get
            {
                // A new array is built on each read, so a caller that edits the returned array
                // does not change later reads. The ten entries are fixed text.
                return new[] 
                { 
                    "What is my paternal Grandfather's middle name?",
                    "What is my maternal Grandmother's middle name?",
                    "What is my father's mother's maiden name?",
                    "What city/state/country was my father born?",
                    "What was my favorite toy when I was a child?",
                    "What hospital was my oldest child born in?",
                    "What model was my first car?",
                    "What is the middle name my spouse's oldest sibling?",
                    "What is the middle name of my youngest sibling?",
                    "When I was a child, I wanted to be a ...",
                };
            }
        }

        /// <summary>
        /// Unlike SecurityQuestionsList, this and the two expiration lists return whatever their
        /// helpers hand back, so whether each read gets a fresh array depends on those helpers.
        /// </summary>
        public string[] CCTypes
        {
            get { return CreditCardTypes.CreditCardItems; }
        }

        public string[] CCExpirationMonthList
        {
            get { return UtilsHelper.GetMonthsList(); }
        }

        public string[] CCExpirationYearList
        {
            get { return UtilsHelper.GetYearsList(); }
        }
    }
}
