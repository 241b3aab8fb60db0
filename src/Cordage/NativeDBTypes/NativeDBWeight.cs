/*
 * Wraps a Cordage DBWeight for C# code. It builds weights from raw numbers, numbers with units, or
 * text, and supports addition, scaling by long factors, division by an int, and formatting in a
 * chosen unit. Text input and the parameterless ToString use Settings7.Instance.WeightUnits as
 * read at call time, while explicit unit arguments go through CheckNotNull. Text that DBWeight
 * rejects becomes the empty DBWeight.of() value.
 */
using com.nortetor.cordage.util.dbtypes;
using java.lang;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    public class NativeDBWeight : NativeDBType<DBWeight>
    {
        /// <summary>
        /// Built by the implicit DBWeight conversion, so it wraps DBWeight.UNSET itself.
        /// </summary>
        public static readonly NativeDBWeight UNSET = (NativeDBWeight)DBWeight.UNSET;


        public bool IsZero => _value.isZero();


        public NativeDBWeight()
            : base(DBWeight.of())
        {
        }

        /// <summary>
        /// This long overload and the int one below call different DBWeight.of overloads: a literal
        /// 5 picks the int constructor and 5L picks the long one.
        /// </summary>
        public NativeDBWeight(long dmgValue)
            : base(DBWeight.of(dmgValue))
        {
        }

        public NativeDBWeight(string value)
            : base(Parse(value, Settings7.Instance.WeightUnits))
        {
        }

        public NativeDBWeight(string value, DBWeight.Unit unit)
            : base(Parse(value, unit.CheckNotNull(null as string)))
        {
        }

        public NativeDBWeight(int value)
            : base(DBWeight.of(value))
        {
        }

        public NativeDBWeight(double value, DBWeight.Unit unit)
            : base(DBWeight.of(value, unit.CheckNotNull(null as string)))
        {
        }

        public NativeDBWeight(DBDecimal value, DBWeight.Unit unit)
            : base(DBWeight.of(value, unit.CheckNotNull(null as string)))
        {
        }


        /// <summary>
        /// A null DBWeight is replaced with DBWeight.of(), so _value is not null after this
        /// constructor.
        /// </summary>
        public NativeDBWeight(DBWeight value)
            : base(value ?? DBWeight.of())
        {
        }


        public static implicit operator NativeDBWeight(DBWeight value) => new NativeDBWeight(value);

        public static explicit operator DBWeight(NativeDBWeight value) => value.CordageValue;


        /// <summary>
        /// Because this conversion is implicit, assigning a string parses it in the configured
        /// weight units, and rejected text becomes the empty value without any error.
        /// </summary>
        public static implicit operator NativeDBWeight(string value) => new NativeDBWeight(value);

        public static explicit operator string(NativeDBWeight value) => value.ToString();


        public static NativeDBWeight operator +(NativeDBWeight value1, NativeDBWeight value2)
        {
            return (NativeDBWeight)value1.CordageValue.add(value2.CordageValue);
        }

        /// <summary>
        /// An int factor converts to long and uses these operators, and either operand order
        /// reaches the same multiply call.
        /// </summary>
        public static NativeDBWeight operator *(NativeDBWeight value1, long value2) => (NativeDBWeight)value1.CordageValue.multiply(value2);
        public static NativeDBWeight operator *(long value1, NativeDBWeight value2) => (NativeDBWeight)value2.CordageValue.multiply(value1);


        public static NativeDBWeight operator /(NativeDBWeight value1, int value2) => (NativeDBWeight)value1.CordageValue.divide(value2);


        public string ToString(DBWeight.Unit unit)
        {
            return _value.toString(unit.CheckNotNull(null as string));
        }

        public string ToString(DBWeight.Unit unit, string def)
        {
            return _value.toString(unit.CheckNotNull(null as string), def);
        }

        /// <summary>
        /// The scale overloads pass the requested number of decimals along with the unit. The
        /// UnitDecimals variants take no scale and leave the count to DBWeight.
        /// </summary>
        public string ToStringWithDecimals(DBWeight.Unit unit, int scale)
        {
            return _value.toStringWithDecimals(unit.CheckNotNull(null as string), scale);
        }

        public string ToStringWithDecimals(DBWeight.Unit unit, int scale, string def)
        {
            return _value.toStringWithDecimals(unit.CheckNotNull(null as string), scale, def);
        }

        public string ToStringWithUnitDecimals(DBWeight.Unit unit)
        {
            return _value.toStringWithUnitDecimals(unit.CheckNotNull(null as string));
        }

        public string ToStringWithUnitDecimals(DBWeight.Unit unit, string def)
        {
            return _value.toStringWithUnitDecimals(unit.CheckNotNull(null as string), def);
        }

        public string ToStringWithDecimalsAndUnit(DBWeight.Unit unit, string def)
        {
            return _value.toStringWithDecimalsAndUnit(unit.CheckNotNull(null as string), def);
        }


        /// <summary>
        /// The result depends on the WeightUnits setting at call time, and the explicit string
        /// conversion goes through here too.
        /// </summary>
        public override string ToString()
        {
            return ToStringWithDecimalsAndUnit(Settings7.Instance.WeightUnits, null);
        }


        public NativeDBDecimal AsNativeDBDecimal(DBWeight.Unit unit)
        {
            return (NativeDBDecimal)_value.asDBDecimal(unit.CheckNotNull(null as string));
        }


        /// <summary>
        /// Unlike the length and decimal parsers, this calls DBWeight.parse rather than of. For
        /// example, " 2,25 " becomes "2.25" before parsing, and a NumberFormatException or
        /// IllegalArgumentException returns DBWeight.of().
        /// </summary>
        static DBWeight Parse(string value, DBWeight.Unit unit)
        {
            try
            {
                return DBWeight.parse(value?.Trim()?.Replace(',', '.'), unit);
            }
            catch (NumberFormatException) { return DBWeight.of(); }
            catch (IllegalArgumentException) { return DBWeight.of(); }
        }
    }


    public static class CordageDBWeightExtensions
    {
        public static NativeDBWeight ToNative(this DBWeight value)
        {
            return new NativeDBWeight(value);
        }
    }
}
