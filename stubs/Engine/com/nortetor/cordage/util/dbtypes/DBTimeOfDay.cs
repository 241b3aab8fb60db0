// Stand-in for the shipping engine (com.nortetor.*): a time of day (hours, minutes, seconds) that may be unset.
using System.Globalization;

namespace com.nortetor.cordage.util.dbtypes
{
    public sealed class DBTimeOfDay : DBType
    {
        public static readonly DBTimeOfDay UNSET = new DBTimeOfDay(null);

        /// <summary>Seconds since midnight.</summary>
        private readonly int? _seconds;

        private DBTimeOfDay(int? seconds)
        {
            _seconds = seconds;
        }

        /// <summary>Hours 0..23, minutes and seconds 0..59; anything else throws IllegalArgumentException.</summary>
        public static DBTimeOfDay of(int hours, int minutes, int seconds)
        {
            if (hours < 0 || hours > 23 || minutes < 0 || minutes > 59 || seconds < 0 || seconds > 59)
            {
                throw new java.lang.IllegalArgumentException("Not a time of day: " + hours + ":" + minutes + ":" + seconds);
            }
            return new DBTimeOfDay(hours * 3600 + minutes * 60 + seconds);
        }

        public override bool isSet() => _seconds != null;

        private int Hours() => (_seconds ?? 0) / 3600;

        private int Minutes() => (_seconds ?? 0) / 60 % 60;

        private int Seconds() => (_seconds ?? 0) % 60;

        /// <summary>"HH:mm:ss".</summary>
        protected override string format() => string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", Hours(), Minutes(), Seconds());

        protected override int compareSet(DBType other) => _seconds.Value.CompareTo(((DBTimeOfDay)other)._seconds.Value);

        protected override int hashSet() => _seconds.Value;
    }
}
