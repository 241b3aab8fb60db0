// Stand-in for the Java runtime for .NET (java.lang): Java's exception for a null where a value is needed.
namespace java.lang
{
    public class NullPointerException : RuntimeException
    {
        public NullPointerException()
        {
        }

        public NullPointerException(string message) : base(message)
        {
        }
    }
}
