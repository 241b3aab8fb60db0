// Stand-in for Joda-Time (org.joda.time.format): the ready-made date-time formatters.
namespace org.joda.time.format
{
    public static class DateTimeFormat
    {
        /// <summary>A medium-length date, e.g. "Jan 12, 1952".</summary>
        public static DateTimeFormatter mediumDate()
        {
            return new DateTimeFormatter("MMM d, yyyy");
        }
    }
}
