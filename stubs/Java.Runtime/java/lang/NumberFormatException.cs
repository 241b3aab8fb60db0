// Stand-in for the Java runtime for .NET (java.lang): Java's exception for text that is not a number.
namespace java.lang
{
    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException()
        {
        }

        public NumberFormatException(string message) : base(message)
        {
        }

        public NumberFormatException(string message, Throwable cause) : base(message, cause)
        {
        }

        public NumberFormatException(Throwable cause) : base(cause)
        {
        }
    }
}
