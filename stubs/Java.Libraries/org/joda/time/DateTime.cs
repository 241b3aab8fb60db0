// Stand-in for Joda-Time (org.joda.time): an instant seen in the default (local) time zone, over System.DateTimeOffset.
using System;

namespace org.joda.time
{
    public sealed class DateTime : @base.BaseDateTime
    {
        private readonly DateTimeOffset _local;

        public DateTime(long millis) : base(millis)
        {
            _local = TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(millis), TimeZoneInfo.Local);
        }

        public DateTime(int year, int monthOfYear, int dayOfMonth, int hourOfDay, int minuteOfHour, int secondOfMinute, int millisOfSecond)
            : this(LocalFieldsToMillis(year, monthOfYear, dayOfMonth, hourOfDay, minuteOfHour, secondOfMinute, millisOfSecond))
        {
        }

        private static long LocalFieldsToMillis(int year, int month, int day, int hour, int minute, int second, int millis)
        {
            System.DateTime local;
            try
            {
                // Joda accepts years outside 1 to 9999 and throws IllegalFieldValueException, an
                // IllegalArgumentException subclass, for bad fields; this stub rejects such years
                // and throws the base class.
                local = new System.DateTime(year, month, day, hour, minute, second, millis, DateTimeKind.Unspecified);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new java.lang.IllegalArgumentException(e.Message);
            }
            if (TimeZoneInfo.Local.IsInvalidTime(local))
            {
                throw new java.lang.IllegalArgumentException("Illegal instant due to time zone offset transition: " + local.ToString("s"));
            }
            return new DateTimeOffset(local, TimeZoneInfo.Local.GetUtcOffset(local)).ToUnixTimeMilliseconds();
        }

        public int getYear()
        {
            return _local.Year;
        }

        public int getMonthOfYear()
        {
            return _local.Month;
        }

        public int getDayOfMonth()
        {
            return _local.Day;
        }

        public int getHourOfDay()
        {
            return _local.Hour;
        }

        public int getMinuteOfHour()
        {
            return _local.Minute;
        }

        public int getSecondOfMinute()
        {
            return _local.Second;
        }

        public int getMillisOfSecond()
        {
            return _local.Millisecond;
        }

        public override bool Equals(object obj)
        {
            return obj is DateTime other && other.getMillis() == getMillis();
        }

        public override int GetHashCode()
        {
            return getMillis().GetHashCode();
        }

        public override string ToString()
        {
            // Joda prints a zero offset as Z, where zzz gives +00:00.
            return _local.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
