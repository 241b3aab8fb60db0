// Stand-in for Joda-Time (org.joda.time.format): prints date-times with a .NET format pattern.
namespace org.joda.time.format
{
    public sealed class DateTimeFormatter
    {
        private readonly string _pattern;

        internal DateTimeFormatter(string pattern)
        {
            _pattern = pattern;
        }

        /// <summary>
        /// Joda prints the current time for a null instant; this stub throws.
        /// </summary>
        public string print(DateTime instant)
        {
            return new System.DateTime(instant.getYear(), instant.getMonthOfYear(), instant.getDayOfMonth(),
                    instant.getHourOfDay(), instant.getMinuteOfHour(), instant.getSecondOfMinute(), instant.getMillisOfSecond())
                .ToString(_pattern, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
