// Stand-in for the shipping engine (com.nortetor.*): a whole number (long) that may be unset.
using System.Globalization;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBLong : DBType
    {
        public static readonly DBLong UNSET = new DBLong(null);

        private readonly long? _value;

        private DBLong(long? value)
        {
            _value = value;
        }

        public static DBLong of(long value) => new DBLong(value);

        /// <summary>Null or blank text gives an unset value; text that is not a whole number throws NumberFormatException.</summary>
        public static DBLong of(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return UNSET;
            if (!long.TryParse(value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var number))
            {
                throw new java.lang.NumberFormatException("For input string: \"" + value + "\"");
            }
            return new DBLong(number);
        }

        public override bool isSet() => _value != null;

        /// <summary>Zero when unset.</summary>
        public long longValue() => _value ?? 0L;

        public long longValue(long def) => _value ?? def;

        protected override string format() => _value.Value.ToString(CultureInfo.InvariantCulture);

        protected override int compareSet(DBType other) => _value.Value.CompareTo(((DBLong)other)._value.Value);

        protected override int hashSet() => _value.Value.GetHashCode();
    }
}
