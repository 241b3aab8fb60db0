/*
 * Wraps a Cordage DBLength for C# callers and forwards queries and formatting to it. Constructors
 * and formatters that take no unit read Settings7.Instance.LengthUnits at the moment they run, so
 * a changed setting affects later parses and ToString output. Explicit units go through
 * CheckNotNull before use. String input is cleaned and parsed by Parse, which falls back to the
 * empty DBLength.of() value when the text is rejected.
 */
using com.nortetor.cordage.util.dbtypes;
using java.lang;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    public class NativeDBLength : NativeDBType<DBLength>
    {
        public static readonly NativeDBLength UNSET = (NativeDBLength)DBLength.UNSET;
        public static readonly NativeDBLength ZERO = (NativeDBLength)DBLength.ZERO;

        public bool IsGreaterThanZero => _value.isGreaterThanZero();


        public NativeDBLength()
            : base(DBLength.of())
        {
        }

        /// <summary>
        /// The unit is checked before DBLength.of sees it, but the value is passed through without
        /// a check.
        /// </summary>
        public NativeDBLength(DBDecimal value, DBLength.Unit unit)
            : base(DBLength.of(value, unit.CheckNotNull(null as string)))
        {
        }

        public NativeDBLength(string value)
            : base(Parse(value, Settings7.Instance.LengthUnits))
        {
        }

        public NativeDBLength(string value, DBLength.Unit unit)
            : base(Parse(value, unit.CheckNotNull(null as string)))
        {
        }


        /// <summary>
        /// A null DBLength becomes DBLength.of(), so _value is not null after this constructor.
        /// </summary>
        public NativeDBLength(DBLength value)
            : base(value ?? DBLength.of())
        {
        }


        public static implicit operator NativeDBLength(DBLength value) => new NativeDBLength(value);

        public static explicit operator DBLength(NativeDBLength value) => value.CordageValue;


        /// <summary>
        /// Because this conversion is implicit, assigning a string parses it in the configured
        /// units, and unparseable text becomes the empty value without any error.
        /// </summary>
        public static implicit operator NativeDBLength(string value) => new NativeDBLength(value);

        /// <summary>
        /// Uses the ToString override below, so the result depends on the current LengthUnits
        /// setting.
        /// </summary>
        public static explicit operator string(NativeDBLength value) => value.ToString();


        public string ToString(DBLength.Unit unit)
        {
            return _value.toString(unit.CheckNotNull(null as string));
        }

        public string ToString(DBLength.Unit unit, string def)
        {
            return _value.toString(unit.CheckNotNull(null as string), def);
        }

        public string ToStringWithDecimals(DBLength.Unit unit, string def)
        {
            return _value.toStringWithDecimals(unit.CheckNotNull(null as string), def);
        }

        public string ToStringWithDecimals(DBLength.Unit unit, int decimalDigits, string def)
        {
            return _value.toStringWithDecimals(unit.CheckNotNull(null as string), decimalDigits, def);
        }

        public string ToStringWithDecimalsAndUnit(DBLength.Unit unit, string def)
        {
            return _value.toStringWithDecimalsAndUnit(unit.CheckNotNull(null as string), def);
        }


        public override string ToString()
        {
            return ToStringWithDecimalsAndUnit(Settings7.Instance.LengthUnits, null);
        }


        public NativeDBDecimal AsNativeDBDecimal(DBLength.Unit unit)
        {
            return (NativeDBDecimal)_value.asDBDecimal(unit.CheckNotNull(null as string));
        }


        /// <summary>
        /// For example, "12,5" becomes "12.5" before DBLength.of parses it in the given unit. A
        /// NumberFormatException or IllegalArgumentException yields DBLength.of() instead.
        /// </summary>
        static DBLength Parse(string value, DBLength.Unit unit)
        {
            try
            {
                return DBLength.of(value?.Trim()?.Replace(',', '.'), unit);
            }
            catch (NumberFormatException) { return DBLength.of(); }
            catch (IllegalArgumentException) { return DBLength.of(); }
        }
    }


    public static class CordageDBLengthExtensions
    {
        public static NativeDBLength ToNative(this DBLength value)
        {
            return new NativeDBLength(value);
        }
    }
}
