// Stand-in for the shipping engine (com.nortetor.*): a text value that may be unset.
using System;
using System.Globalization;
using System.Linq;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBString : DBType
    {
        public static readonly DBString UNSET = new DBString(null);
        public static readonly DBString EMPTY = new DBString("");

        private readonly string _value;

        private DBString(string value)
        {
            _value = value;
        }

        public static DBString of() => UNSET;

        /// <summary>Null gives an unset value.</summary>
        public static DBString of(string value) => value == null ? UNSET : new DBString(value);

        /// <summary>With emptyNull, an empty or blank text gives an unset value too.</summary>
        public static DBString of(string value, bool emptyNull) => emptyNull && string.IsNullOrWhiteSpace(value) ? UNSET : of(value);

        public static DBString of(int value) => new DBString(value.ToString(CultureInfo.InvariantCulture));

        public override bool isSet() => _value != null;

        /// <summary>The text; null when unset.</summary>
        public string getString() => _value;

        protected override string format() => _value;

        protected override int compareSet(DBType other) => string.CompareOrdinal(_value, ((DBString)other)._value);

        protected override int hashSet() => _value.GetHashCode();

        public bool isEmpty() => string.IsNullOrEmpty(_value);

        public bool isNotEmpty() => !isEmpty();

        /// <summary>"N/A" or "NA", in any case and with surrounding blanks.</summary>
        public bool isNA()
        {
            var text = _value?.Trim();
            return string.Equals(text, "N/A", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "NA", StringComparison.OrdinalIgnoreCase);
        }

        public bool isEmptyOrNA() => isEmpty() || isNA();

        public int length() => _value?.Length ?? 0;

        /// <summary>Joins the texts; an unset side adds nothing, two unset sides stay unset.</summary>
        public DBString plus(DBString other)
        {
            if (other == null || !other.isSet()) return this;
            return isSet() ? new DBString(_value + other._value) : other;
        }

        public DBString toUpperCase() => isSet() ? new DBString(_value.ToUpperInvariant()) : this;

        public DBString digitsOnly() => isSet() ? new DBString(new string(_value.Where(char.IsDigit).ToArray())) : this;

        public bool equalsIgnoreCase(DBType other)
        {
            var text = other as DBString;
            if (text == null) return false;
            if (!isSet() || !text.isSet()) return isSet() == text.isSet();
            return string.Equals(_value, text._value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
