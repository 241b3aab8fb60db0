// Stand-in for Joda-Time (org.joda.time.base): the base of date-times, an instant as milliseconds since 1970-01-01 UTC.
namespace org.joda.time.@base
{
    public abstract class BaseDateTime
    {
        private readonly long _millis;

        protected BaseDateTime(long millis)
        {
            _millis = millis;
        }

        public long getMillis()
        {
            return _millis;
        }
    }
}
