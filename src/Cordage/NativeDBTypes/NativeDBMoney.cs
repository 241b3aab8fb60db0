/*
 * Wraps a Cordage DBMoney, exposes its amount, currency and state, and maps C# arithmetic and
 * comparison operators onto DBMoney methods. Every result is rewrapped through the implicit
 * conversion from DBMoney. Constructors that take a currency check it with CheckNotNull, except
 * the DBDecimal one, which passes the currency straight to DBMoney.of.
 */
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Utils;

namespace ReadyShipper.Cordage.NativeDBTypes
{
    public class NativeDBMoney : NativeDBType<DBMoney>
    {
        public static readonly NativeDBMoney UNSET = (NativeDBMoney)DBMoney.UNSET;


        public NativeDBDecimal Amount => (NativeDBDecimal)_value.getAmount();

        public string Currency => _value.getCurrency();

        public bool IsZero => _value.isZero();

        public bool IsUSD => _value.isUSD();


        public NativeDBMoney()
            : base(DBMoney.of())
        {
        }

        public NativeDBMoney(DBDecimal value, string currency)
            : base(DBMoney.of(value, currency))
        {
        }

        /// <summary>
        /// The single-string form leaves all interpretation to DBMoney.of and has no local
        /// try/catch, so any exception from rejected text propagates to the caller.
        /// </summary>
        public NativeDBMoney(string value)
            : base(DBMoney.of(value))
        {
        }

        public NativeDBMoney(string value, string currency)
            : base(DBMoney.of(value, currency.CheckNotNull(null as string)))
        {
        }

        public NativeDBMoney(decimal? value, string currency)
            : base(DBMoney.of(value.ToCordageDecimal(), currency.CheckNotNull(null as string)))
        {
        }

        public NativeDBMoney(DBMoney value)
            : base(value ?? DBMoney.of())
        {
        }


        public static implicit operator NativeDBMoney(DBMoney value) => new NativeDBMoney(value);

        public static explicit operator DBMoney(NativeDBMoney value) => value.CordageValue;


        public static NativeDBMoney operator +(NativeDBMoney value1, NativeDBMoney value2)
        {
            return (NativeDBMoney)value1.CordageValue.add(value2.CordageValue);
        }

        public static NativeDBMoney operator -(NativeDBMoney value1, NativeDBMoney value2)
        {
            return (NativeDBMoney)value1.CordageValue.substract(value2.CordageValue);
        }

        /// <summary>
        /// Scaling takes a NativeDBDecimal factor, not another money value, and passes the factor's
        /// DBDecimal to multiply; division below works the same way.
        /// </summary>
        public static NativeDBMoney operator *(NativeDBMoney value1, NativeDBDecimal value2)
        {
            return (NativeDBMoney)value1.CordageValue.multiply(value2.CordageValue);
        }

        public static NativeDBMoney operator /(NativeDBMoney value1, NativeDBDecimal value2)
        {
            return (NativeDBMoney)value1.CordageValue.divide(value2.CordageValue);
        }


        /// <summary>
        /// These &gt; and &lt; operators use isMoreThan and isLessThan on DBMoney. The &gt;= and
        /// &lt;= operators on two money values still come from the base class and go through
        /// compareTo.
        /// </summary>
        public static bool operator >(NativeDBMoney value1, NativeDBMoney value2)
        {
            return value1.CordageValue.isMoreThan(value2.CordageValue);
        }

        public static bool operator <(NativeDBMoney value1, NativeDBMoney value2)
        {
            return value1.CordageValue.isLessThan(value2.CordageValue);
        }


        public string ToString(string def)
        {
            return _value.toString(def);
        }

        public string ToAmountString(string def)
        {
            return _value.getAmountString(def);
        }


        /// <summary>
        /// Passes null as the default text, so what appears for an unset value is decided by
        /// DBMoney.toString.
        /// </summary>
        public override string ToString()
        {
            return ToString((string)null);
        }
    }


    public static class CordageDBMoneyExtensions
    {
        public static NativeDBMoney ToNative(this DBMoney value)
        {
            return new NativeDBMoney(value);
        }
    }
}
