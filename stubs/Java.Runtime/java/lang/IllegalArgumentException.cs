// Stand-in for the Java runtime for .NET (java.lang): Java's exception for an argument out of range.
namespace java.lang
{
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}
