// Stand-in for Apache HttpClient/HttpCore (org.apache.http.conn.scheme): the registry of protocol schemes.
namespace org.apache.http.conn.scheme
{
    public sealed class SchemeRegistry
    {
    }
}
