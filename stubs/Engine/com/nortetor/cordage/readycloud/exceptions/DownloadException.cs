// Stand-in for the shipping engine (com.nortetor.*): thrown when a record or page could not be downloaded from the cloud order service.
namespace com.nortetor.cordage.readycloud.exceptions
{
    public class DownloadException : java.lang.Exception
    {
        public DownloadException(string message) : base(message)
        {
        }
    }
}
