// Stand-in for the Java runtime for .NET (java.util): an instant as milliseconds since 1970-01-01 UTC.
namespace java.util
{
    public class Date
    {
        private readonly long _millis;

        public Date() : this(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public Date(long millis)
        {
            _millis = millis;
        }

        public long getTime()
        {
            return _millis;
        }

        public override bool Equals(object obj)
        {
            return obj is Date other && other._millis == _millis;
        }

        public override int GetHashCode()
        {
            return _millis.GetHashCode();
        }

        public override string ToString()
        {
            // Uses the .NET current-culture format, not Java's fixed "EEE MMM dd HH:mm:ss zzz
            // yyyy".
            return System.DateTimeOffset.FromUnixTimeMilliseconds(_millis).ToLocalTime().ToString();
        }
    }
}
