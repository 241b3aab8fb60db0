// Stand-in for Apache HttpClient/HttpCore (org.apache.http.conn.routing): the route of a connection (the code only passes one on).
namespace org.apache.http.conn.routing
{
    public sealed class HttpRoute
    {
    }
}
