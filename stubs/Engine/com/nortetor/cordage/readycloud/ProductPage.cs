// Stand-in for the shipping engine (com.nortetor.*): one page of products (Product elements) from the cloud order service.
namespace com.nortetor.cordage.readycloud
{
    public class ProductPage : Page
    {
        public ProductPage(java.util.List results, string next, int count) : base(results, next, count)
        {
        }
    }
}
