// Stand-in for the Java runtime for .NET (java.util): a value that may be absent.
namespace java.util
{
    public sealed class Optional
    {
        private static readonly Optional Empty = new Optional(null);

        private readonly object _value;

        private Optional(object value)
        {
            _value = value;
        }

        public static Optional empty()
        {
            return Empty;
        }

        public static Optional ofNullable(object value)
        {
            return value == null ? Empty : new Optional(value);
        }

        public bool isPresent()
        {
            return _value != null;
        }

        public object get()
        {
            if (_value == null)
            {
                throw new NoSuchElementException("No value present");
            }
            return _value;
        }
    }
}
