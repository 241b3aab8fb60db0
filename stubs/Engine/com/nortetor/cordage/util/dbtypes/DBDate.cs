// Stand-in for the shipping engine (com.nortetor.*): a date and time that may be unset.
using org.joda.time;
using org.joda.time.format;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBDate : DBType
    {
        public static readonly DBDate UNSET = new DBDate(null);

        private readonly DateTime _value;

        private DBDate(DateTime value)
        {
            _value = value;
        }

        /// <summary>Null gives an unset value.</summary>
        public static DBDate of(DateTime value) => value == null ? UNSET : new DBDate(value);

        /// <summary>From milliseconds since 1970-01-01 UTC; an unset or null number gives an unset date.</summary>
        public static DBDate of(DBLong millis) => millis == null || !millis.isSet() ? UNSET : new DBDate(new DateTime(millis.longValue()));

        public override bool isSet() => _value != null;

        /// <summary>Null when unset.</summary>
        public DateTime asDateTime() => _value;

        /// <summary>1970-01-01 UTC when unset.</summary>
        public DateTime asDateTimeForce() => _value ?? new DateTime(0L);

        public string toString(DateTimeFormatter formatter, string def) => isSet() ? formatter.print(_value) : def;

        protected override string format() => _value.ToString();

        protected override int compareSet(DBType other) => _value.getMillis().CompareTo(((DBDate)other)._value.getMillis());

        protected override int hashSet() => _value.getMillis().GetHashCode();
    }
}
