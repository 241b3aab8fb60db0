// Stand-in for the EasyPost Java client (com.easypost.model): a scan form (manifest) made by EasyPost.
namespace com.easypost.model
{
    public class ScanForm
    {
        /// <summary>The form's address is given by EasyPost, which the stand-in never reaches: none.</summary>
        public string getFormUrl()
        {
            return null;
        }
    }
}
