// Stand-in for the Java runtime for .NET (java.io): Java's exception for a failed read, write or connection.
namespace java.io
{
    public class IOException : java.lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }
}
