// Stand-in for the shipping engine (com.nortetor.*): thrown when the cloud order service has no such page.
namespace com.nortetor.cordage.readycloud.exceptions
{
    public class PageNotFoundException : java.lang.Exception
    {
        public PageNotFoundException(string message) : base(message)
        {
        }
    }
}
