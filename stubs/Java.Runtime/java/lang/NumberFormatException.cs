// Stand-in for the Java runtime for .NET (java.lang): Java's exception for text that is not a number.
namespace java.lang
{
    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException(string message) : base(message)
        {
        }
    }
}
