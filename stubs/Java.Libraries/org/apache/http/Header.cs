// Stand-in for Apache HttpClient/HttpCore (org.apache.http): one header of a message.
namespace org.apache.http
{
    public interface Header
    {
        string getName();

        string getValue();
    }
}
