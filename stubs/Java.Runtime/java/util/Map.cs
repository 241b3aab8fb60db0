// Stand-in for the Java runtime for .NET (java.util): Java's map interface, erased to object keys and values.
namespace java.util
{
    public interface Map
    {
        object put(object key, object value);

        object get(object key);

        Set keySet();
    }
}
