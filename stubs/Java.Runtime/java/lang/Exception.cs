// Stand-in for the Java runtime for .NET (java.lang): Java's checked exception.
namespace java.lang
{
    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }

        public Exception(string message, System.Exception cause) : base(message, cause)
        {
        }

        public Exception(System.Exception cause) : base(cause)
        {
        }
    }
}
