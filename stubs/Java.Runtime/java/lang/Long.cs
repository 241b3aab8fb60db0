// Stand-in for the Java runtime for .NET (java.lang): Java's boxed long over a .NET long.
namespace java.lang
{
    public sealed class Long
    {
        private readonly long _value;

        public Long(long value)
        {
            _value = value;
        }

        public static Long valueOf(long value)
        {
            // Always a new object, unlike Java, which hands out cached instances for -128 to 127.
            return new Long(value);
        }

        public long longValue()
        {
            return _value;
        }

        public string toString()
        {
            return _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return toString();
        }

        public override bool Equals(object obj)
        {
            return obj is Long other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }
    }
}
