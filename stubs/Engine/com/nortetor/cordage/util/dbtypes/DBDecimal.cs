// Stand-in for the shipping engine (com.nortetor.*): a decimal number that may be unset.
namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBDecimal : DBType
    {
        public static readonly DBDecimal UNSET = new DBDecimal(null);
        public static readonly DBDecimal ZERO = new DBDecimal(0m);

        private readonly decimal? _value;

        private DBDecimal(decimal? value)
        {
            _value = value;
        }

        internal static DBDecimal FromDecimal(decimal? value) => value == null ? UNSET : new DBDecimal(value);

        internal decimal? Value => _value;

        public static DBDecimal of() => UNSET;

        /// <summary>Null gives an unset value.</summary>
        public static DBDecimal of(java.math.BigDecimal value) => value == null ? UNSET : new DBDecimal(DBNumbers.FromBig(value));

        /// <summary>Null or blank text gives an unset value; text that is not a number throws NumberFormatException.</summary>
        public static DBDecimal of(string value) => of(value, true);

        /// <summary>Null gives an unset value; blank text gives an unset value with emptyNull, otherwise it throws NumberFormatException.</summary>
        public static DBDecimal of(string value, bool emptyNull)
        {
            if (value == null || (emptyNull && value.Trim().Length == 0)) return UNSET;
            return new DBDecimal(DBNumbers.Parse(value));
        }

        public override bool isSet() => _value != null;

        public bool isZero() => _value == 0m;

        protected override string format() => DBNumbers.Format(_value.Value);

        protected override int compareSet(DBType other) => _value.Value.CompareTo(((DBDecimal)other)._value.Value);

        protected override int hashSet() => _value.Value.GetHashCode();

        /// <summary>Null when unset.</summary>
        public java.math.BigDecimal asBigDecimal() => _value == null ? null : DBNumbers.ToBig(_value.Value);

        /// <summary>Rounded (half up) to the given number of decimals, unrounded for a negative scale; null when unset.</summary>
        public java.math.BigDecimal asBigDecimal(int scale) => _value == null ? null : scale < 0 ? asBigDecimal() : new java.math.BigDecimal(DBNumbers.Format(_value.Value, scale));

        /// <summary>Zero when unset.</summary>
        public java.math.BigDecimal asBigDecimalForce() => DBNumbers.ToBig(_value ?? 0m);

        public double doubleValue() => (double)(_value ?? 0m);

        public double doubleValue(double def) => _value == null ? def : (double)_value.Value;

        /// <summary>An unset side counts as zero; two unset sides stay unset.</summary>
        public DBDecimal add(DBDecimal other) => isSet() || other.isSet() ? new DBDecimal((_value ?? 0m) + (other._value ?? 0m)) : UNSET;

        public DBDecimal subtract(DBDecimal other) => isSet() || other.isSet() ? new DBDecimal((_value ?? 0m) - (other._value ?? 0m)) : UNSET;

        /// <summary>Unset when either side is unset.</summary>
        public DBDecimal multiply(DBDecimal other) => isSet() && other.isSet() ? new DBDecimal(_value.Value * other._value.Value) : UNSET;

        public DBDecimal multiply(int factor) => isSet() ? new DBDecimal(_value.Value * factor) : UNSET;

        /// <summary>Unset when either side is unset; a zero divisor throws ArithmeticException.</summary>
        public DBDecimal divide(DBDecimal other) => isSet() && other.isSet() ? new DBDecimal(Divide(_value.Value, other._value.Value)) : UNSET;

        public DBDecimal divide(int divisor) => isSet() ? new DBDecimal(Divide(_value.Value, divisor)) : UNSET;

        public DBDecimal ceil() => isSet() ? new DBDecimal(decimal.Ceiling(_value.Value)) : UNSET;

        public DBDecimal floor() => isSet() ? new DBDecimal(decimal.Floor(_value.Value)) : UNSET;

        public DBDecimal roundedToTenths() => Rounded(1);

        public DBDecimal roundedToCents() => Rounded(2);

        public DBDecimal roundedToThousand() => Rounded(3);

        /// <summary>The value with exactly scale decimals (half up); empty text when unset.</summary>
        public string toStringWithDecimals(int scale) => toStringWithDecimals(scale, "");

        public string toStringWithDecimals(int scale, string def) => isSet() ? DBNumbers.Format(_value.Value, scale) : def;

        private DBDecimal Rounded(int decimals) => isSet() ? new DBDecimal(DBNumbers.Round(_value.Value, decimals)) : UNSET;

        internal static decimal Divide(decimal dividend, decimal divisor)
        {
            if (divisor == 0m) throw new java.lang.ArithmeticException("Division by zero");
            return dividend / divisor;
        }
    }
}
