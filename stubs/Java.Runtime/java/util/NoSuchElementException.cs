// Stand-in for the Java runtime for .NET (java.util): Java's exception for reading an absent element.
namespace java.util
{
    public class NoSuchElementException : java.lang.RuntimeException
    {
        public NoSuchElementException(string message) : base(message)
        {
        }
    }
}
