// Stand-in for Apache HttpClient/HttpCore (org.apache.http): the status line of a response (the code only passes one on).
namespace org.apache.http
{
    public interface StatusLine
    {
    }
}
