/*
 * Wraps a Cordage DBString with C# string conversions, comparisons and helpers. Comparisons
 * against a plain string use the text from toString(null). Two wrappers compare through the base
 * CompareTo, and Equals unwraps the other wrapper before calling equals. Ignore-case checks either
 * call DBString directly or compare the toString(null) texts.
 */
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Extensions;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    public class NativeDBString : NativeDBType<DBString>
    {
        public static readonly NativeDBString UNSET = (NativeDBString)DBString.UNSET;
        public static readonly NativeDBString EMPTY = (NativeDBString)DBString.EMPTY;


        public bool IsEmpty => _value.isEmpty();

        public bool IsNA => _value.isNA();

        public bool IsEmptyOrNA => _value.isEmptyOrNA();

        public int Length => _value.length();


        public NativeDBString()
            : base(DBString.of())
        {
        }

        public NativeDBString(string value)
            : base(DBString.of(value))
        {
        }

        public NativeDBString(string value, bool emptyNull)
            : base(DBString.of(value, emptyNull))
        {
        }

        public NativeDBString(DBString value)
            : base(value ?? DBString.of())
        {
        }


        public static implicit operator NativeDBString(DBString value) => new NativeDBString(value);

        public static implicit operator NativeDBString(string value) => new NativeDBString(value);


        public static explicit operator DBString(NativeDBString value) => value.CordageValue;

        /// <summary>
        /// Uses the base ToString, which calls the parameterless toString, not the toString(null)
        /// used by the string operators below.
        /// </summary>
        public static explicit operator string(NativeDBString value) => value.ToString();


        public static NativeDBString operator +(NativeDBString value1, NativeDBString value2) => (NativeDBString)value1.CordageValue.plus(value2.CordageValue);
        /// <summary>
        /// A null NativeDBString on the left throws here, because ToString is called on it. A null
        /// string on the right is compared as ordinary text.
        /// </summary>
        public static bool operator ==(NativeDBString value1, string value2) => value1.ToString(null) == value2;
        public static bool operator !=(NativeDBString value1, string value2) => value1.ToString(null) != value2;
        public static bool operator ==(string value1, NativeDBString value2) => value1 == value2.ToString(null);
        public static bool operator !=(string value1, NativeDBString value2) => value1 != value2.ToString(null);


        public string ToString(string def) => _value.toString(def);

        /// <summary>
        /// A NativeDBString argument is unwrapped to its DBString. Any other object, including a
        /// raw DBString, a plain string or null, is passed to equals as is.
        /// </summary>
        public override bool Equals(object obj) => _value.equals((obj as NativeDBString)?.CordageValue ?? obj);

        public override int GetHashCode() => _value.hashCode();


        public NativeDBString ToUpperCase() => (NativeDBString)_value.toUpperCase();

        public NativeDBString DigitsOnly() => (NativeDBString)_value.digitsOnly();


        /// <summary>
        /// The wrapper overload rejects a null argument through CheckNotNull, while the string
        /// overload wraps whatever it gets with DBString.of.
        /// </summary>
        public bool EqualsIgnoreCase(NativeDBString other) => _value.equalsIgnoreCase(other.CheckNotNull(null as string).CordageValue);
        public bool EqualsIgnoreCase(string other) => _value.equalsIgnoreCase(DBString.of(other));


        public bool ContainsIgnoreCase(NativeDBString other) => CordageValue.toString(null).ContainsIgnoreCase(other.CordageValue.toString(null));
        public bool ContainsIgnoreCase(string other) => CordageValue.toString(null).ContainsIgnoreCase(other);
    }


    public static class CordageDBStringExtensions
    {
        public static NativeDBString ToNative(this DBString value)
        {
            return new NativeDBString(value);
        }
    }
}
