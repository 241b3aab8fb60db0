// Stand-in for the Java runtime for .NET (java.lang): Java's exception for an impossible arithmetic operation.
namespace java.lang
{
    public class ArithmeticException : RuntimeException
    {
        public ArithmeticException(string message) : base(message)
        {
        }
    }
}
