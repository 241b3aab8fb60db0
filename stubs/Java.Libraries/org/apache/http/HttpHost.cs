// Stand-in for Apache HttpClient/HttpCore (org.apache.http): a target host (the code only passes one on).
namespace org.apache.http
{
    public sealed class HttpHost
    {
    }
}
