// Stand-in for the Java runtime for .NET (java.lang): Java's exception for an index outside a list.
namespace java.lang
{
    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message)
        {
        }
    }
}
