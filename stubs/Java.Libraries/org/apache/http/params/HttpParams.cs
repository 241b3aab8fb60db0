// Stand-in for Apache HttpClient/HttpCore (org.apache.http.@params): a client's parameters (the code only passes them on).
namespace org.apache.http.@params
{
    public interface HttpParams
    {
    }
}
