namespace ReadyShipper.Constants
{
    public static class CreditCardTypes
    {
        /// <summary>
        /// Card type names as the sign-up forms offer them; the chosen one is matched by its text.
        /// </summary>
        public static readonly string[] CreditCardItems =
        {
            "Visa",
            "MasterCard",
            "American Express",
            "Discover"
        };
    }
}
