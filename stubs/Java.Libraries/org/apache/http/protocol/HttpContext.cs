// Stand-in for Apache HttpClient/HttpCore (org.apache.http.protocol): the context of one execution (the code only passes it on).
namespace org.apache.http.protocol
{
    public interface HttpContext
    {
    }
}
