// Stand-in for the Java runtime for .NET (java.util): a hash map that keeps its keys in insertion order.
namespace java.util
{
    public class LinkedHashMap : HashMap
    {
        public LinkedHashMap()
        {
        }
    }
}
