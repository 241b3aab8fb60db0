// Stand-in for the shipping engine (com.nortetor.*): thrown when the cloud order service has no such record.
namespace com.nortetor.cordage.readycloud.exceptions
{
    public class NotFoundException : java.lang.Exception
    {
        public NotFoundException(string message) : base(message)
        {
        }
    }
}
