// Stand-in for the Java runtime for .NET (java.lang): Java's exception for an argument out of range.
namespace java.lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException()
        {
        }

        public IllegalArgumentException(string message) : base(message)
        {
        }

        public IllegalArgumentException(string message, Throwable cause) : base(message, cause)
        {
        }

        public IllegalArgumentException(Throwable cause) : base(cause)
        {
        }
    }
}
