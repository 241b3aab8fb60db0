// Stand-in for the Java runtime for .NET (java.util): Java's set interface, erased to object elements; foreach walks it.
namespace java.util
{
    public interface Set : System.Collections.IEnumerable
    {
        int size();

        object[] toArray();
    }
}
