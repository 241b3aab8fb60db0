// Stand-in for Apache HttpClient/HttpCore (org.apache.http): a catalog of reason phrases (the code only passes one on).
namespace org.apache.http
{
    public interface ReasonPhraseCatalog
    {
    }
}
