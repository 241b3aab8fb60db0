// Stand-in for the shipping engine (com.nortetor.*): a label could not be voided.
namespace com.nortetor.cordage.voiding
{
    public class VoidException : java.lang.Exception
    {
        public VoidException(string message) : base(message)
        {
        }
    }
}
