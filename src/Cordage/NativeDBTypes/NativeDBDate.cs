using System;
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    /// <summary>
    /// Wraps a DBDate. A null .NET date gives an unset value.
    /// </summary>
    public class NativeDBDate : NativeDBType<DBDate>
    {
        public NativeDBDate()
            : base(DBDate.UNSET)
        {
        }

        /// <summary>
        /// The date's fields are read as they are, in the engine's default time zone.
        /// </summary>
        public NativeDBDate(DateTime? value)
            : base(value == null ? DBDate.UNSET : DBDate.of(value.Value.ToJodaDateTime()))
        {
        }

        public NativeDBDate(DBDate value)
            : base(value ?? DBDate.UNSET)
        {
        }


        public static implicit operator NativeDBDate(DBDate value) => new NativeDBDate(value);

        public static explicit operator DBDate(NativeDBDate value) => value.CordageValue;
    }


    public static class CordageDBDateExtensions
    {
        public static NativeDBDate ToNative(this DBDate value)
        {
            return new NativeDBDate(value);
        }
    }
}
