// Stand-in for the Java runtime for .NET (java.lang): Java's unchecked exception.
namespace java.lang
{
    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message) : base(message)
        {
        }
    }
}
