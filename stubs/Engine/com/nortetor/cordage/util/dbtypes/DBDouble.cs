// Stand-in for the shipping engine (com.nortetor.*): a floating-point number that may be unset.
using System.Globalization;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBDouble : DBType
    {
        public static readonly DBDouble UNSET = new DBDouble(null);

        private readonly double? _value;

        private DBDouble(double? value)
        {
            _value = value;
        }

        public static DBDouble of(double value) => new DBDouble(value);

        public override bool isSet() => _value != null;

        /// <summary>Zero when unset.</summary>
        public double doubleValue() => _value ?? 0d;

        protected override string format() => _value.Value.ToString("R", CultureInfo.InvariantCulture);

        protected override int compareSet(DBType other) => _value.Value.CompareTo(((DBDouble)other)._value.Value);

        protected override int hashSet() => _value.Value.GetHashCode();
    }
}
