using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    /// <summary>
    /// Wraps a DBBoolean, a yes/no value that may be unset.
    /// </summary>
    public class NativeDBBoolean : NativeDBType<DBBoolean>
    {
        public NativeDBBoolean()
            : base(DBBoolean.UNSET)
        {
        }

        public NativeDBBoolean(bool value)
            : base(DBBoolean.of(value))
        {
        }

        public NativeDBBoolean(DBBoolean value)
            : base(value ?? DBBoolean.UNSET)
        {
        }


        public static implicit operator NativeDBBoolean(DBBoolean value) => new NativeDBBoolean(value);

        public static explicit operator DBBoolean(NativeDBBoolean value) => value.CordageValue;

        /// <summary>
        /// A null yes/no gives an unset value.
        /// </summary>
        public static implicit operator NativeDBBoolean(bool? value) => new NativeDBBoolean(DBBoolean.of(value?.ToString()));

        public static explicit operator bool(NativeDBBoolean value) => value.CordageValue.booleanValue();


        /// <summary>
        /// The value, or def when it is unset.
        /// </summary>
        public bool AsBoolean(bool def)
        {
            return _value.booleanValue(def);
        }
    }


    public static class CordageDBBooleanExtensions
    {
        public static NativeDBBoolean ToNative(this DBBoolean value)
        {
            return new NativeDBBoolean(value);
        }
    }
}
