/*
 * Wraps a time of day from the engine so that it is never null, and converts between the two
 * types.
 */
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    /// <summary>
    /// Wraps a DBTimeOfDay, a time of day that may be unset.
    /// </summary>
    public class NativeDBTimeOfDay : NativeDBType<DBTimeOfDay>
    {
        public NativeDBTimeOfDay()
            : base(DBTimeOfDay.UNSET)
        {
        }

        /// <summary>
        /// A null value is stored as DBTimeOfDay.UNSET, so CordageValue is not null for a wrapper
        /// built here.
        /// </summary>
        public NativeDBTimeOfDay(DBTimeOfDay value)
            : base(value ?? DBTimeOfDay.UNSET)
        {
        }


        /// <summary>
        /// Implicit, since any DBTimeOfDay, null included, can be wrapped.
        /// </summary>
        public static implicit operator NativeDBTimeOfDay(DBTimeOfDay value) => new NativeDBTimeOfDay(value);

        /// <summary>
        /// Explicit; a null wrapper passed here throws.
        /// </summary>
        public static explicit operator DBTimeOfDay(NativeDBTimeOfDay value) => value.CordageValue;
    }


    public static class CordageDBTimeOfDayExtensions
    {
        public static NativeDBTimeOfDay ToNative(this DBTimeOfDay value)
        {
            return new NativeDBTimeOfDay(value);
        }
    }
}
