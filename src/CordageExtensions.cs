using com.nortetor.cordage.util.dbtypes;
using java.lang;
using java.math;
using java.util;
using org.joda.time;
using org.joda.time.format;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Settings;
using System;
using System.Collections.Generic;
using System.Globalization;
using DateTime = System.DateTime;
using String = System.String;

namespace ReadyShipper
{
    public static class CordageExtensions
    {
        /// <summary>
        /// The lookup is keyed by the requested .NET type. Each entry accepts any DBType and yields
        /// null, 0 or false when the value is not of the matching DB class, is null, or is unset.
        /// </summary>
        private static readonly Dictionary<Type, Func<DBType, object>> NativeTypeConverters = new Dictionary<Type, Func<DBType, object>>
        {
            {typeof(string), res => res is DBMoney ? new NativeDBMoney((DBMoney) res).ToString() : res.safeToString()},
            {typeof(bool?), res => (res as DBBoolean).safeBooleanNullableValue()},
            {typeof(bool), res => (res as DBBoolean).safeBooleanValue(false)},
            {typeof(long?), res => (res as DBLong).safeLongNullableValue()},
            {typeof(long), res => (res as DBLong).safeLongValue()},
            {typeof(int?), res => (res as DBInt).safeIntNullableValue()},
            {typeof(int), res => (res as DBInt).safeIntValue()},
            {typeof(double?), res => (res as DBWeight).safeDoubleNullableValue(Settings7.Instance.WeightUnits)},
            {typeof(double), res => (res as DBWeight).safeDoubleValue(Settings7.Instance.WeightUnits)},
            {typeof(NativeDBBoolean), res => res is DBBoolean ? ((DBBoolean) res).ToNative() : null},
            {typeof(NativeDBDate), res => res is DBDate ? ((DBDate) res).ToNative() : null},
            {typeof(NativeDBDecimal), res => res is DBDecimal ? ((DBDecimal) res).ToNative() : null},
            {typeof(NativeDBDouble), res => res is DBDouble ? ((DBDouble) res).ToNative() : null},
            {typeof(NativeDBInt), res => res is DBInt ? ((DBInt) res).ToNative() : null},
            {typeof(NativeDBLength), res => res is DBLength ?((DBLength) res).ToNative() : null},
            {typeof(NativeDBLong), res => res is DBLong ? ((DBLong) res).ToNative() : null},
            {typeof(NativeDBMoney), res => res is DBMoney ? ((DBMoney) res).ToNative() : null},
            {typeof(NativeDBString), res => res is DBString ? ((DBString) res).ToNative() : null},
            {typeof(NativeDBTimeOfDay), res => res is DBTimeOfDay ? ((DBTimeOfDay) res).ToNative() : null},
            {typeof(NativeDBWeight), res => res is DBWeight ? ((DBWeight) res).ToNative() : null},
            {typeof(object), res => res.safeToString()},
        };

        /// <summary>
        /// This is the reverse of NativeTypeConverters. Entries for the Native wrapper types return
        /// the held CordageValue rather than building a new DBType.
        /// </summary>
        private static readonly Dictionary<Type, Func<object, DBType>> DbTypeConverters = new Dictionary<Type, Func<object, DBType>>
        {
            { typeof(string), res => DBString.of((String) res) },
            { typeof(bool?), res => DBBoolean.of(res?.ToString()) },
            { typeof(bool), res => DBBoolean.of((bool) res) },
            { typeof(long?), res => res != null ? DBLong.of((long) res) : DBLong.UNSET },
            { typeof(long), res => DBLong.of((long) res) },
            { typeof(int?), res => res != null ? DBInt.of(res.ToString()) : DBInt.UNSET },
            { typeof(int), res => DBInt.of(res.ToString()) },
            { typeof(double?), res => res != null ? DBWeight.of(((double) res).ToString(CultureInfo.InvariantCulture)) : DBWeight.UNSET },
            { typeof(double), res => DBWeight.of(((double) res).ToString(CultureInfo.InvariantCulture)) },
            { typeof(NativeDBBoolean), res => ((NativeDBBoolean) res).CordageValue },
            { typeof(NativeDBDate), res => ((NativeDBDate) res).CordageValue },
            { typeof(NativeDBDecimal), res => ((NativeDBDecimal) res).CordageValue },
            { typeof(NativeDBDouble), res => ((NativeDBDouble) res).CordageValue },
            { typeof(NativeDBInt), res => ((NativeDBInt) res).CordageValue },
            { typeof(NativeDBLength), res => ((NativeDBLength) res).CordageValue },
            { typeof(NativeDBLong), res => ((NativeDBLong) res).CordageValue },
            { typeof(NativeDBMoney), res => ((NativeDBMoney) res).CordageValue },
            { typeof(NativeDBString), res => ((NativeDBString) res).CordageValue },
            { typeof(NativeDBTimeOfDay), res => ((NativeDBTimeOfDay) res).CordageValue },
            { typeof(NativeDBWeight), res => ((NativeDBWeight) res).CordageValue },
        };

        /// <summary>
        /// Executes the function or default if the original value is null or unset
        /// </summary>
        public static T safeTo<T>(this DBType valueToCheck, Func<T> resultFunc, T defaultValue = default(T))
        {
            // A null reference and an unset value are treated the same: both give defaultValue
            // without calling resultFunc.
            if (valueToCheck is null || !valueToCheck.isSet())
            {
                return defaultValue;
            }
            return resultFunc();
        }

        /// <summary>
        /// Executes the function or default if the original value is null or unset
        /// </summary>
        public static TRes safeTo<T, TRes>(this DBType valueToCheck, Func<T, TRes> resultFunc, T param, TRes defaultValue = default(TRes))
        {
            if (valueToCheck is null || !valueToCheck.isSet())
            {
                return defaultValue;
            }
            return resultFunc(param);
        }

        /// <summary>
        /// Executes ToString or the default if the original value is null or unset
        /// </summary>
        public static string safeToString(this DBType valueToCheck, string defaultValue = null)
        {
            if (valueToCheck is null || !valueToCheck.isSet())
            {
                return defaultValue;
            }
            return valueToCheck.safeTo(valueToCheck.toString, defaultValue);
        }

        /// <summary>
        /// Uses the parameter as the DateTimeFormatter and executes ToString or the default if the original value is null or unset
        /// </summary>
        public static string safeToString(this DBDate valueToCheck, DateTimeFormatter formatter, string defaultValue = null)
        {
            if (valueToCheck is null || !valueToCheck.isSet())
            {
                return defaultValue;
            }
            return valueToCheck.toString(formatter, defaultValue);
        }

        /// <summary>
        /// Throws an exception if original value is null or unset or converts to a Native date
        /// </summary>
        public static DateTime ToNativeDateTime(this DBDate valueToCheck)
        {
            if (valueToCheck is null || !valueToCheck.isSet())
            {
                // Unlike the nullable variant, an unset date is an error here. The exception is
                // ArgumentNullException even when the instance is not null.
                throw new ArgumentNullException();
            }

            // The Joda time goes through the field-by-field copy below, so the result keeps
            // wall-clock fields only.
            return valueToCheck.asDateTime().ToNativeDateTime();
        }

        /// <summary>
        /// Returns null if original value is null or unset or converts to a Native date
        /// </summary>
        public static DateTime? ToNativeNullableDateTime(this DBDate valueToCheck)
        {
            return valueToCheck is null || !valueToCheck.isSet()
                       ? (DateTime?) null
                       : valueToCheck.ToNativeDateTime();
        }

        /// <summary>
        /// Returns null or the time of day ("HH:mm:ss") as a TimeSpan if original value is null or unset
        /// </summary>
        public static TimeSpan? ToNativeNullableTimeSpan(this DBTimeOfDay valueToCheck)
        {
            return valueToCheck is null || !valueToCheck.isSet()
                       ? (TimeSpan?) null
                       : TimeSpan.Parse(valueToCheck.toString(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a nullable TimeSpan to a time of day of its hours, minutes and seconds, unset for null
        /// </summary>
        public static DBTimeOfDay ToCordageTimeOfDay(this TimeSpan? value)
        {
            return value.HasValue ? DBTimeOfDay.of(value.Value.Hours, value.Value.Minutes, value.Value.Seconds) : DBTimeOfDay.UNSET;
        }
        
        /// <summary>
        /// Executes ToString with preferred unit or default if original value is null or unset
        /// </summary>
        public static string safeToStringWithDecimals(this DBWeight valueToCheck, DBWeight.Unit unit,
                                                      string defaultValue = null)
        {
            // The unit is passed to toStringWithUnitDecimals only when the weight is set.
            return valueToCheck.safeTo(valueToCheck.toStringWithUnitDecimals, unit, defaultValue);
        }

        /// <summary>
        /// Returns the double value with preferred unit or default if original value is null or unset
        /// </summary>
        public static double safeDoubleValue(this DBWeight valueToCheck, DBWeight.Unit unit, double defaultValue = 0)
        {
            return valueToCheck.safeTo(valueToCheck.doubleValue, unit, defaultValue);
        }

        /// <summary>
        /// Returns null or the double value with preferred unit if original value is null or unset
        /// </summary>
        public static double? safeDoubleNullableValue(this DBWeight valueToCheck, DBWeight.Unit unit)
        {
            return valueToCheck is null || !valueToCheck.isSet()
                ? (double?)null
                : valueToCheck.doubleValue(unit);
        }

        /// <summary>
        /// Returns null or the double value with preferred unit if original value is null or unset
        /// </summary>
        public static double? safeDoubleNullableValue(this DBLength valueToCheck, DBLength.Unit unit)
        {
            return valueToCheck is null || !valueToCheck.isSet()
                ? (double?)null
                : valueToCheck.asDBDecimal(unit).doubleValue();
        }

        /// <summary>
        /// Returns the long value or default if original value is null or unset
        /// </summary>
        public static long safeLongValue(this DBLong valueToCheck, long defaultValue = 0)
        {
            // defaultValue is used twice: as the argument to longValue and as the result for null
            // or unset.
            return valueToCheck.safeTo(valueToCheck.longValue, defaultValue, defaultValue);
        }

        /// <summary>
        /// Returns null or the long value if original value is null or unset
        /// </summary>
        public static long? safeLongNullableValue(this DBLong valueToCheck, long defaultValue = 0)
        {
            // defaultValue only reaches longValue. A null or unset value always gives null here,
            // never defaultValue.
            return valueToCheck is null || !valueToCheck.isSet()
                ? (long?)null
                : valueToCheck.longValue(defaultValue);
        }

        /// <summary>
        /// Returns the int value or default if original value is null or unset
        /// </summary>
        public static int safeIntValue(this DBInt valueToCheck, int defaultValue = 0)
        {
            // defaultValue serves both as the argument to intValue and as the result for null or
            // unset.
            return valueToCheck.safeTo(valueToCheck.intValue, defaultValue, defaultValue);
        }

        /// <summary>
        /// Returns null or the int value if original value is null or unset
        /// </summary>
        public static int? safeIntNullableValue(this DBInt valueToCheck)
        {
            return valueToCheck is null || !valueToCheck.isSet()
                ? (int?)null
                : valueToCheck.intValue();
        }

        /// <summary>
        /// Returns the bool value or default if original value is null or unset
        /// </summary>
        public static bool safeBooleanValue(this DBBoolean valueToCheck, bool defaultValue = false)
        {
            // defaultValue serves both as the argument to booleanValue and as the result for null
            // or unset.
            return valueToCheck.safeTo(valueToCheck.booleanValue, defaultValue, defaultValue);
        }

        /// <summary>
        /// Returns a bool value or null if original value is null or unset
        /// </summary>
        public static bool? safeBooleanNullableValue(this DBBoolean valueToCheck)
        {
            return valueToCheck is null || !valueToCheck.isSet()
                ? (bool?)null
                : valueToCheck.booleanValue();
        }

        /// <summary>
        /// Returns the Currency representation or a default if original value is null or unset
        /// </summary>
        public static string safeGetCurrency(this DBMoney money)
        {
            // The cast fixes TRes as string so the default is a null string.
            return money.safeTo(money.getCurrency, (string)null);
        }

        /// <summary>
        /// Returns a (likely) nullable NativeType. Guaranteed to match hardcoded types only.
        /// </summary>
        public static T ToNativeType<T>(this DBType value)
        {
            // The dynamic cast lets the boxed object result be unboxed or converted to T. A T not
            // listed in NativeTypeConverters throws KeyNotFoundException.
            return (T)(dynamic) NativeTypeConverters[typeof(T)](value);
        }

        /// <summary>
        /// Returns a (likely) nullable DBType. Guaranteed to match hardcoded types only.
        /// </summary>
        public static DBType ToCordageType<T>(this T value)
        {
            // A T not listed in DbTypeConverters throws KeyNotFoundException. The lookup uses the
            // static type T, not the runtime type of value.
            return DbTypeConverters[typeof(T)](value);
        }

        
        #region ToNative, ToCordage Conversion Extensions

        /// <summary>
        /// Converts a Java boolean to nullable bool, or null if the value refers to
        /// a null instance
        /// </summary>
        public static bool? ToNative(this java.lang.Boolean value)
        {
            return value == null ? null : (bool?)value.booleanValue();
        }

        /// <summary>
        /// Converts a Nullable boolean to Java boolean
        /// </summary>
        public static java.lang.Boolean ToCordage(this bool? value)
        {
            // A new java.lang.Boolean is created for each call. Null maps to null, never to false.
            return value == null ? null : new java.lang.Boolean(value.Value);
        }

        /// <summary>
        /// Converts a Java BigDecimal to nullable decimal, or null if the value refers to
        /// a null instance
        /// </summary>
        public static decimal? ToNativeDecimal(this BigDecimal value)
        {
            if (value == null) return null;

            // The magnitude and sign are handled apart: the bytes come from the absolute value,
            // and the sign is restored from signum() at the end.
            var unscaledBitBeforeSignChange = value.unscaledValue();
            BigInteger scaledDecimalInInteger = unscaledBitBeforeSignChange.abs();

            int scale = value.scale();

            // convert negative scale java representation to positive scale unscaled integer value
            if (scale < 0)
            {
                // A negative Java scale means unscaled * 10^-scale. For example, 1.2E+3 has
                // unscaled 12 and scale -3, which becomes 12000 with scale 0, since .NET decimal
                // has no negative scale.
                scaledDecimalInInteger = scaledDecimalInInteger.multiply(new BigInteger("10").pow(-scale));
                scale = 0;
            }

            // These are big-endian minimal bytes of the non-negative magnitude, so the array can
            // be shorter than 12 and is right-aligned below.
            byte[] nativeRepresentation = scaledDecimalInInteger.toByteArray();
            // A magnitude with its top bit set gets a leading zero sign byte, which holds no value.
            int signBytes = nativeRepresentation.Length > 12 && nativeRepresentation[0] == 0 ? 1 : 0;

            // convert scaledDecimal and scaleOfDecimal to a decimal
            if (nativeRepresentation.Length - signBytes > 12 || scale > 28)
            {
                // A .NET decimal holds a 96-bit magnitude (12 bytes) and a scale of 0..28.
                // Anything beyond either limit is rejected rather than rounded.
                throw new OverflowException(
                     $"Java BigDecimal was too large for .NET decimal ({nativeRepresentation.Length}, {scale}, {value.ToString()}).");
            }

            byte[] decBytes = new byte[12];

            // the big-endian java bytes are right aligned; the .net decimal constructor takes low, mid then high
            System.Array.Copy(nativeRepresentation, signBytes, decBytes, decBytes.Length - nativeRepresentation.Length + signBytes, nativeRepresentation.Length - signBytes);
            // Bytes 0..3 are the most significant word and bytes 8..11 the least.
            int decHigh = (decBytes[0] << 24) | (decBytes[1] << 16) | (decBytes[2] << 8) | decBytes[3];
            int decMid = (decBytes[4] << 24) | (decBytes[5] << 16) | (decBytes[6] << 8) | decBytes[7]; 
            int decLow = (decBytes[8] << 24) | (decBytes[9] << 16) | (decBytes[10] << 8) | decBytes[11];

            // The sign comes from the original value, because the magnitude bytes were taken from
            // abs().
            bool negative = value.signum() < 0;
            return new decimal(decLow, decMid, decHigh, negative, (byte)scale);
        }

        /// <summary>
        /// Converts a Nullable decimal to Java BigDecimal
        /// </summary>
        public static BigDecimal ToCordageDecimal(this decimal? value)
        {
            if (value == null) return null;

            var bits = decimal.GetBits(value.Value);

            // decimal.GetBits gives low, mid, high and flags in elements 0..3. Here they are
            // written high word first, so BigInteger reads them as one big-endian number.
            // The leading zero byte keeps the magnitude positive when its top bit is set.
            var nativeTypeBytes = new byte[]{ 0,
                (byte)((bits[2] & 0xFF000000) >> 24), (byte)((bits[2] & 0x00FF0000) >> 16), (byte)((bits[2] & 0x0000FF00) >> 8), (byte)(bits[2] & 0x000000FF),
                (byte)((bits[1] & 0xFF000000) >> 24), (byte)((bits[1] & 0x00FF0000) >> 16), (byte)((bits[1] & 0x0000FF00) >> 8), (byte)(bits[1] & 0x000000FF),
                (byte)((bits[0] & 0xFF000000) >> 24), (byte)((bits[0] & 0x00FF0000) >> 16), (byte)((bits[0] & 0x0000FF00) >> 8), (byte)(bits[0] & 0x000000FF),
            };

            // the scale is held in the flags element; the sign is applied afterwards
            var concoctedJavaBigDecimal = new BigDecimal(new BigInteger(nativeTypeBytes),
                                                         (bits[3] >> 16) & 0xFF);
            // The bytes hold only the magnitude, so a negative decimal is negated after the
            // BigDecimal is built.
            if (value < 0)
            {
                concoctedJavaBigDecimal = concoctedJavaBigDecimal.negate();
            }

            return concoctedJavaBigDecimal;
        }

        /// <summary>
        /// Converts a Java DateTime to a native DateTime value
        /// </summary>
        public static DateTime ToNativeDateTime(this org.joda.time.DateTime value)
        {
            // Fields are read in the Joda value's own time zone. The resulting DateTime has Kind
            // Unspecified, and the offset is dropped.
            return new DateTime(value.getYear(), value.getMonthOfYear(), value.getDayOfMonth(), value.getHourOfDay(), value.getMinuteOfHour(), value.getSecondOfMinute(), value.getMillisOfSecond());
        }

        /// <summary>
        /// Converts a Java DateTime to a native DateTime value, or null if the value refers to
        /// a null instance
        /// </summary>
        public static DateTime? ToNativeNullableDateTime(this org.joda.time.DateTime value)
        {
            return value == null ? (DateTime?)null : value.ToNativeDateTime();
        }

        /// <summary>
        /// Converts a Native DateTime to Java DateTime
        /// </summary>
        public static org.joda.time.DateTime ToJodaDateTime(this DateTime value)
        {
            // The fields are interpreted in Joda's default time zone, whatever the DateTime's
            // Kind. Local times that do not exist in that zone (daylight-saving gaps) make Joda
            // throw.
            return new org.joda.time.DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute,
                value.Second, value.Millisecond);
        }

        /// <summary>
        /// Converts a Java Long to a native long value, or null if the value refers to
        /// a null instance
        /// </summary>
        public static long? ToNative(this Long value)
        {
            return value == null ? (long?)null : value.longValue();
        }

        /// <summary>
        /// Converts a Nullable long to Java Long
        /// </summary>
        public static Long ToCordageLong(this long? value)
        {
            return value == null ? null : new Long(value.Value);
        }

        /// <summary>
        /// Converts a long to Java Long 
        /// </summary>
        public static Long ToCordageLong(this long value)
        {
            return new Long(value);
        }

        /// <summary>
        /// Converts a Java Date to a native DateTime value to the second, or null if the value refers to
        /// a null instance
        /// </summary>
        public static DateTime? ToNativeDate(this Date dateValue)
        {
            if (dateValue == null) return null;
            // The epoch milliseconds are placed in Joda's default time zone before the fields are
            // read.
            var convertedDate = new org.joda.time.DateTime(dateValue.getTime());

            // Milliseconds are not passed, so the result is truncated to the whole second.
            return new DateTime(convertedDate.getYear(), convertedDate.getMonthOfYear(), convertedDate.getDayOfMonth(),
                convertedDate.getHourOfDay(), convertedDate.getMinuteOfHour(), convertedDate.getSecondOfMinute());
        }

        /// <summary>
        /// A value read from the engine's settings as a .NET value: a Java boolean is unboxed, any
        /// other value is given back as it is.
        /// </summary>
        public static object ToObject(this object value)
        {
            return value is java.lang.Boolean boolean ? (object)boolean.booleanValue() : value;
        }

        #endregion
    }
}
