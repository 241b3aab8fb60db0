/*
 * Wraps the engine's double, which may be unset, for .NET code. A null DBDouble is replaced by
 * UNSET, and values convert implicitly from DBDouble and explicitly back.
 */
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    /// <summary>
    /// Wraps a DBDouble, a floating-point number that may be unset.
    /// </summary>
    public class NativeDBDouble : NativeDBType<DBDouble>
    {
        public NativeDBDouble()
            : base(DBDouble.UNSET)
        {
        }

        public NativeDBDouble(DBDouble value)
            : base(value ?? DBDouble.UNSET)
        {
        }


        public static implicit operator NativeDBDouble(DBDouble value) => new NativeDBDouble(value);

        public static explicit operator DBDouble(NativeDBDouble value) => value.CordageValue;
    }


    public static class CordageDBDoubleExtensions
    {
        /// <summary>
        /// Can be called on a null DBDouble; it then gives an unset value.
        /// </summary>
        public static NativeDBDouble ToNative(this DBDouble value)
        {
            return new NativeDBDouble(value);
        }
    }
}
