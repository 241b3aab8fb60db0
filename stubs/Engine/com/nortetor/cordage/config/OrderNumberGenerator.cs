// Stand-in for the shipping engine (com.nortetor.*): numbers new orders from the prefix and the next number kept in Preferences.
using org.apache.commons.lang3.tuple;

namespace com.nortetor.cordage.config
{
    public sealed class OrderNumberGenerator
    {
        private static readonly OrderNumberGenerator instance = new OrderNumberGenerator();

        private OrderNumberGenerator()
        {
        }

        public static OrderNumberGenerator getInstance() => instance;

        /// <summary>The id of the next order (prefix and number) and its number; drawing one does not advance.</summary>
        public static Pair generatePrimaryId(bool advance)
        {
            var preferences = PreferencesProvider.getPreferences();
            var number = preferences.getCreateOrderNumber();
            if (advance)
            {
                instance.setToNext();
            }
            return new ImmutablePair(preferences.getCreateOrderPrefix() + number.longValue(), number);
        }

        /// <summary>Moves the kept number past the one just used.</summary>
        public void setToNext()
        {
            var preferences = PreferencesProvider.getPreferences();
            preferences.setCreateOrderNumber(new java.lang.Long(preferences.getCreateOrderNumber().longValue() + 1));
        }
    }
}
