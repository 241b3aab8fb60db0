// Stand-in for Apache HttpClient/HttpCore (org.apache.http): the body of a message.
namespace org.apache.http
{
    public interface HttpEntity
    {
        java.io.InputStream getContent();
    }
}
