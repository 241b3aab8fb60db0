// Stand-in for the Java runtime for .NET (java.lang): Java's boxed boolean over a .NET bool.
namespace java.lang
{
    public sealed class Boolean
    {
        public static readonly Boolean TRUE = new Boolean(true);
        public static readonly Boolean FALSE = new Boolean(false);

        private readonly bool _value;

        public Boolean(bool value)
        {
            _value = value;
        }

        public static Boolean valueOf(bool value)
        {
            return value ? TRUE : FALSE;
        }

        public bool booleanValue()
        {
            return _value;
        }

        public string toString()
        {
            return _value ? "true" : "false";
        }

        public override string ToString()
        {
            return toString();
        }

        public override bool Equals(object obj)
        {
            return obj is Boolean other && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value ? 1231 : 1237;
        }
    }
}
