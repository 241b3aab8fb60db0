// Stand-in for the shipping engine (com.nortetor.*): an error from the Endicia service, with a message for the user.
namespace com.nortetor.cordage.endicia
{
    public class EndiciaException : java.lang.Exception
    {
        public EndiciaException(string message) : base(message)
        {
        }
    }
}
