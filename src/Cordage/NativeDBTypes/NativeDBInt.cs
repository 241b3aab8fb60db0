using com.nortetor.cordage.util.dbtypes;
using java.lang;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    /// <summary>
    /// Wraps a DBInt, a whole number that may be unset.
    /// </summary>
    public class NativeDBInt : NativeDBType<DBInt>
    {
        public NativeDBInt()
            : base(DBInt.UNSET)
        {
        }

        public NativeDBInt(int value)
            : base(DBInt.of(value))
        {
        }

        /// <summary>
        /// Text that is not a whole number gives an unset value instead of throwing.
        /// </summary>
        public NativeDBInt(string value)
            : base(Parse(value))
        {
        }

        public NativeDBInt(DBInt value)
            : base(value ?? DBInt.UNSET)
        {
        }


        public static implicit operator NativeDBInt(DBInt value) => new NativeDBInt(value);

        public static implicit operator NativeDBInt(int value) => new NativeDBInt(value);

        public static explicit operator DBInt(NativeDBInt value) => value.CordageValue;


        /// <summary>
        /// An unset value counts as zero.
        /// </summary>
        public static NativeDBInt operator +(NativeDBInt value1, int value2) => new NativeDBInt(value1.AsInt() + value2);

        /// <summary>
        /// An unset value equals no number.
        /// </summary>
        public static bool operator ==(NativeDBInt value1, int value2) => value1.IsSet && value1.AsInt() == value2;
        public static bool operator !=(NativeDBInt value1, int value2) => !(value1 == value2);


        /// <summary>
        /// The value, or def when it is unset.
        /// </summary>
        public int AsInt(int def = 0)
        {
            return _value.intValue(def);
        }


        static DBInt Parse(string value)
        {
            try
            {
                return DBInt.of(value);
            }
            catch (NumberFormatException) { return DBInt.UNSET; }
        }
    }


    public static class CordageDBIntExtensions
    {
        public static NativeDBInt ToNative(this DBInt value)
        {
            return new NativeDBInt(value);
        }
    }
}
