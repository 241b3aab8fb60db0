// Stand-in for the Java runtime for .NET (java.util): Java's list interface, erased to object elements; foreach walks it.
namespace java.util
{
    public interface List : System.Collections.IEnumerable
    {
        object get(int index);

        int size();

        bool isEmpty();

        bool add(object element);

        void add(int index, object element);

        bool remove(object element);

        int indexOf(object element);

        object[] toArray();
    }
}
