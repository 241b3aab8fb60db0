// Stand-in for the Java runtime for .NET (java.lang): Java's boxed int over a .NET int.
namespace java.lang
{
    public sealed class Integer
    {
        private readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public static Integer valueOf(int value)
        {
            // Always a new object, unlike Java, which hands out cached instances for -128 to 127.
            return new Integer(value);
        }

        public int intValue()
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
            return obj is Integer other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value;
        }
    }
}
