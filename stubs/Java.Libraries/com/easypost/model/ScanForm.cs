// Stand-in for the EasyPost Java client (com.easypost.model): a scan form (manifest) made by EasyPost.
namespace com.easypost.model
{
    public class ScanForm
    {
        private string _formUrl;

        public string getFormUrl()
        {
            return _formUrl;
        }
    }
}
