// Stand-in for the shipping engine (com.nortetor.*): thrown when a cloud order view's content could not be read.
namespace com.nortetor.cordage.readycloud.exceptions
{
    public class DownloadViewException : java.lang.Exception
    {
        public DownloadViewException(string message) : base(message)
        {
        }
    }
}
