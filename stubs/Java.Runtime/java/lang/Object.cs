// Stand-in for the Java runtime for .NET (java.lang): Java's root object; a Java string cast to it gives its text back.
namespace java.lang
{
    public class Object
    {
        private readonly string _text;

        public Object()
        {
        }

        private Object(string text)
        {
            _text = text;
        }

        public static explicit operator Object(string text)
        {
            return text == null ? null : new Object(text);
        }

        public virtual string toString()
        {
            return _text ?? GetType().FullName + "@" + GetHashCode().ToString("x");
        }

        public override string ToString()
        {
            return toString();
        }
    }
}
