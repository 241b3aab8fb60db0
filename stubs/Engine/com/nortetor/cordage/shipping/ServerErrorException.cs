// Stand-in for the shipping engine (com.nortetor.*): a carrier or service answered with a server error.
namespace com.nortetor.cordage.shipping
{
    public class ServerErrorException : java.lang.Exception
    {
        public ServerErrorException(string message) : base(message)
        {
        }
    }
}
