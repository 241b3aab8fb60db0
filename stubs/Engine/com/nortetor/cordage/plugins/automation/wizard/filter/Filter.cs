// Stand-in for the shipping engine (com.nortetor.*): base of the automation rule wizard's filters.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.plugins.automation.wizard.filter
{
    public abstract class Filter
    {
        /// <summary>What kind of filter this is.</summary>
        public abstract FilterMeta getMeta();

        /// <summary>The comparison of a filter on one value; null for a logical filter.</summary>
        public virtual enums.Operator getOperator() => null;

        /// <summary>The compared value as text; null for a logical filter.</summary>
        public virtual string getValue() => null;

        /// <summary>Reads a value with the given parser; text it cannot read becomes an InvalidValueException.</summary>
        protected static T Parse<T>(string value, System.Func<string, T> parser) where T : DBType
        {
            T parsed;
            try
            {
                parsed = parser(value);
            }
            catch (java.lang.IllegalArgumentException)
            {
                parsed = null;
            }
            if (parsed == null || !parsed.isSet())
            {
                throw new InvalidValueException("Invalid value: \"" + value + "\"");
            }
            return parsed;
        }
    }
}
