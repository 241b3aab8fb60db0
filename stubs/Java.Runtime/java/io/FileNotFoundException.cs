// Stand-in for the Java runtime for .NET (java.io): Java's exception for a file that cannot be opened.
namespace java.io
{
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }
}
