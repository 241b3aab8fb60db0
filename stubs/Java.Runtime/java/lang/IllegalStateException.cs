// Stand-in for the Java runtime for .NET (java.lang): Java's exception for a call at the wrong time.
namespace java.lang
{
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException()
        {
        }

        public IllegalStateException(string message) : base(message)
        {
        }

        public IllegalStateException(string message, Throwable cause) : base(message, cause)
        {
        }

        public IllegalStateException(Throwable cause) : base(cause)
        {
        }
    }
}
