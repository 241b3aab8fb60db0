using System;
using System.Globalization;
using com.nortetor.cordage.util.dbtypes;
using java.lang;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    /// <summary>
    /// Wraps a DBLong. Where it holds a time, the number is milliseconds since 1970-01-01 UTC, as
    /// the engine keeps its times, shown in local time.
    /// </summary>
    public class NativeDBLong : NativeDBType<DBLong>
    {
        public NativeDBLong()
            : base(DBLong.UNSET)
        {
        }

        public NativeDBLong(long value)
            : base(DBLong.of(value))
        {
        }

        /// <summary>
        /// Text that is not a whole number gives an unset value instead of throwing.
        /// </summary>
        public NativeDBLong(string value)
            : base(Parse(value))
        {
        }

        /// <summary>
        /// The time as milliseconds since 1970-01-01 UTC; an unspecified kind is taken as local
        /// time. A null date gives an unset value.
        /// </summary>
        public NativeDBLong(DateTime? value)
            : base(value == null ? DBLong.UNSET : DBLong.of(UtilsHelper.ToUnixTimestamp(value.Value)))
        {
        }

        public NativeDBLong(DBLong value)
            : base(value ?? DBLong.UNSET)
        {
        }


        public static implicit operator NativeDBLong(DBLong value) => new NativeDBLong(value);

        public static implicit operator NativeDBLong(long value) => new NativeDBLong(value);

        /// <summary>
        /// A null number gives an unset value.
        /// </summary>
        public static explicit operator NativeDBLong(long? value) => value == null ? new NativeDBLong() : new NativeDBLong(value.Value);

        public static explicit operator DBLong(NativeDBLong value) => value.CordageValue;


        /// <summary>
        /// The value, or def when it is unset.
        /// </summary>
        public long AsLong(long def = 0)
        {
            return _value.longValue(def);
        }

        /// <summary>
        /// The time in local time; an unset value gives 1970-01-01 UTC.
        /// </summary>
        public DateTime AsDateTimeForce()
        {
            return UtilsHelper.FromUnixTime(AsLong(0));
        }

        /// <summary>
        /// The time as local date and time text that ParseAsUnixTime reads back; empty when unset.
        /// </summary>
        public string UnixTimeToString()
        {
            return IsSet ? AsDateTimeForce().ToString("g", CultureInfo.CurrentCulture) : string.Empty;
        }

        /// <summary>
        /// Reads a local date and time; text that is not one gives an unset value.
        /// </summary>
        public static NativeDBLong ParseAsUnixTime(string value)
        {
            return (NativeDBLong)UtilsHelper.ToUnixTimestamp(value);
        }


        static DBLong Parse(string value)
        {
            try
            {
                return DBLong.of(value);
            }
            catch (NumberFormatException) { return DBLong.UNSET; }
        }
    }


    public static class CordageDBLongExtensions
    {
        public static NativeDBLong ToNative(this DBLong value)
        {
            return new NativeDBLong(value);
        }
    }
}
