/*
 * Wraps a Cordage DBDecimal so C# code can use it with native decimal conversions and operators.
 * Each constructor and operator builds a new wrapper, often through the implicit conversion from
 * DBDecimal. Null or unparseable input becomes the empty value produced by DBDecimal.of().
 * Arithmetic between two wrappers stays in DBDecimal. Adding a native decimal, negating, or
 * stepping by one goes through AsDecimalForce and back through the decimal? conversion.
 */
using com.nortetor.cordage.util.dbtypes;
using java.lang;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    public class NativeDBDecimal : NativeDBType<DBDecimal>
    {
        /// <summary>
        /// These casts run the implicit DBDecimal conversion below, so each constant wraps the
        /// DBDecimal constant itself.
        /// </summary>
        public static readonly NativeDBDecimal UNSET = (NativeDBDecimal)DBDecimal.UNSET;
        public static readonly NativeDBDecimal ZERO = (NativeDBDecimal)DBDecimal.ZERO;

        public bool IsZero => _value.isZero();


        public NativeDBDecimal()
            : base(DBDecimal.of())
        {
        }

        public NativeDBDecimal(decimal? value)
            : base(DBDecimal.of(value.ToCordageDecimal()))
        {
        }

        public NativeDBDecimal(string value)
            : base(Parse(value))
        {
        }

        public NativeDBDecimal(string value, bool emptyNull)
            : base(DBDecimal.of(value, emptyNull))
        {
        }

        /// <summary>
        /// A null DBDecimal is replaced with DBDecimal.of(), the same value the parameterless
        /// constructor uses, so _value is not null after this constructor.
        /// </summary>
        public NativeDBDecimal(DBDecimal value)
            : base(value ?? DBDecimal.of())
        {
        }


        public static implicit operator NativeDBDecimal(DBDecimal value) => new NativeDBDecimal(value);

        /// <summary>
        /// A null decimal goes to the parameterless constructor, so it becomes the empty value
        /// instead of being passed to ToCordageDecimal.
        /// </summary>
        public static implicit operator NativeDBDecimal(decimal? value)
        {
            return value == null
                ? new NativeDBDecimal()
                : new NativeDBDecimal(value);
        }


        public static explicit operator DBDecimal(NativeDBDecimal value) => value.CordageValue;

        /// <summary>
        /// An unset value maps to null, and anything else goes through AsDecimalForce. Passing a
        /// null wrapper throws, because IsSet is read on it.
        /// </summary>
        public static explicit operator decimal?(NativeDBDecimal value)
        {
            return
                !value.IsSet
                    ? null
                    : value.AsDecimalForce();
        }


        public static NativeDBDecimal operator +(NativeDBDecimal value1, NativeDBDecimal value2)
        {
            return (NativeDBDecimal)value1.CordageValue.add(value2.CordageValue);
        }

        /// <summary>
        /// If AsDecimalForce yields null, the lifted addition also gives null, and the decimal?
        /// conversion turns that into an empty wrapper. For example, 2.5 plus 1 gives a wrapper
        /// holding 3.5.
        /// </summary>
        public static NativeDBDecimal operator +(NativeDBDecimal value1, decimal value2)
        {
            return (NativeDBDecimal)(value1.AsDecimalForce() + value2);
        }

        public static NativeDBDecimal operator ++(NativeDBDecimal value)
        {
            return (NativeDBDecimal)(value.AsDecimalForce() + 1);
        }


        public static NativeDBDecimal operator -(NativeDBDecimal value1, NativeDBDecimal value2)
        {
            return (NativeDBDecimal)value1.CordageValue.subtract(value2.CordageValue);
        }

        public static NativeDBDecimal operator -(NativeDBDecimal value)
        {
            return (NativeDBDecimal)(-value.AsDecimalForce());
        }

        public static NativeDBDecimal operator --(NativeDBDecimal value)
        {
            return (NativeDBDecimal)(value.AsDecimalForce() - 1);
        }


        public static NativeDBDecimal operator *(NativeDBDecimal value1, NativeDBDecimal value2) => (NativeDBDecimal)value1.CordageValue.multiply(value2.CordageValue);
        /// <summary>
        /// An int factor on either side reaches the same multiply call, so 3 * x and x * 3 give the
        /// same result.
        /// </summary>
        public static NativeDBDecimal operator *(NativeDBDecimal value1, int value2) => (NativeDBDecimal)value1.CordageValue.multiply(value2);
        public static NativeDBDecimal operator *(int value1, NativeDBDecimal value2) => (NativeDBDecimal)value2.CordageValue.multiply(value1);


        public static NativeDBDecimal operator /(NativeDBDecimal value1, NativeDBDecimal value2) => (NativeDBDecimal)value1.CordageValue.divide(value2.CordageValue);
        public static NativeDBDecimal operator /(NativeDBDecimal value1, int value2) => (NativeDBDecimal)value1.CordageValue.divide(value2);


        public decimal? AsDecimal()
        {
            return _value.asBigDecimal().ToNativeDecimal();
        }

        public decimal? AsDecimalForce()
        {
            return _value.asBigDecimalForce().ToNativeDecimal();
        }

        public string ToString(int scale)
        {
            return _value.toStringWithDecimals(scale);
        }

        public string ToString(int scale, string def)
        {
            return _value.toStringWithDecimals(scale, def);
        }


        public NativeDBDecimal RoundedToTenths()
        {
            return (NativeDBDecimal)_value.roundedToTenths();
        }

        public NativeDBDecimal RoundedToCents()
        {
            return (NativeDBDecimal)_value.roundedToCents();
        }

        public NativeDBDecimal RoundedToThousand()
        {
            return (NativeDBDecimal)_value.roundedToThousand();
        }

        public NativeDBDecimal Ceiling()
        {
            return (NativeDBDecimal)_value.ceil();
        }

        public NativeDBDecimal Floor()
        {
            return (NativeDBDecimal)_value.floor();
        }


        /// <summary>
        /// Trims the text and turns commas into dots before parsing, so " 3,5 " is read as "3.5".
        /// Text that the parser rejects with either exception becomes the empty value instead of
        /// throwing.
        /// </summary>
        static DBDecimal Parse(string value)
        {
            try
            {
                return DBDecimal.of(value?.Trim()?.Replace(',', '.'));
            }
            catch (NumberFormatException) { return DBDecimal.of(); }
            catch (IllegalArgumentException) { return DBDecimal.of(); }
        }
    }


    /// <summary>
    /// ToNative wraps the value through the same null-tolerant constructor that the implicit
    /// conversion uses.
    /// </summary>
    public static class CordageDBDecimalExtensions
    {
        public static NativeDBDecimal ToNative(this DBDecimal value)
        {
            return new NativeDBDecimal(value);
        }
    }
}
