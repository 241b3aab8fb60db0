// Stand-in for Apache HttpClient/HttpCore (org.apache.http): the method and URI of a request.
namespace org.apache.http
{
    public interface RequestLine
    {
        string getMethod();

        string getUri();
    }
}
