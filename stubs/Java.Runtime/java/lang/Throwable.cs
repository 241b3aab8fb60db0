// Stand-in for the Java runtime for .NET (java.lang): the root of Java's exceptions, a .NET exception.
namespace java.lang
{
    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        // IKVM maps Throwable onto System.Exception, so any .NET exception can be a cause.
        public Throwable(string message, System.Exception cause) : base(message, cause)
        {
        }

        public Throwable(System.Exception cause) : base(cause?.ToString(), cause)
        {
        }

        public virtual string getMessage()
        {
            return Message;
        }

        public virtual string toString()
        {
            var message = getMessage();
            return message == null ? GetType().FullName : GetType().FullName + ": " + message;
        }

        public override string ToString()
        {
            return toString();
        }
    }
}
