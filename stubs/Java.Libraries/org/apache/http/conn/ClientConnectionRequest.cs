// Stand-in for Apache HttpClient/HttpCore (org.apache.http.conn): a pending request for a connection (the code only passes one on).
namespace org.apache.http.conn
{
    public interface ClientConnectionRequest
    {
    }
}
