// Stand-in for the Java runtime for .NET (java.lang): Java's root object; a Java string cast to it gives its text back.
namespace java.lang
{
    public class Object
    {
        private readonly string _text;

        private Object(string text)
        {
            _text = text;
        }

        public static explicit operator Object(string text)
        {
            return text == null ? null : new Object(text);
        }

        public string toString()
        {
            return _text;
        }

        public override string ToString()
        {
            return toString();
        }
    }
}
