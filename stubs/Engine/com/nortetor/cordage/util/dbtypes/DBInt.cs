// Stand-in for the shipping engine (com.nortetor.*): a whole number (int) that may be unset.
using System.Globalization;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBInt : DBType
    {
        public static readonly DBInt UNSET = new DBInt(null);

        private readonly int? _value;

        private DBInt(int? value)
        {
            _value = value;
        }

        public static DBInt of(int value) => new DBInt(value);

        /// <summary>Null gives an unset value.</summary>
        public static DBInt of(java.lang.Integer value) => value == null ? UNSET : new DBInt(value.intValue());

        /// <summary>Null or blank text gives an unset value; text that is not a whole number throws NumberFormatException.</summary>
        public static DBInt of(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return UNSET;
            if (!int.TryParse(value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var number))
            {
                throw new java.lang.NumberFormatException("For input string: \"" + value + "\"");
            }
            return new DBInt(number);
        }

        public override bool isSet() => _value != null;

        /// <summary>Zero when unset.</summary>
        public int intValue() => _value ?? 0;

        public int intValue(int def) => _value ?? def;

        protected override string format() => _value.Value.ToString(CultureInfo.InvariantCulture);

        protected override int compareSet(DBType other) => _value.Value.CompareTo(((DBInt)other)._value.Value);

        protected override int hashSet() => _value.Value;
    }
}
