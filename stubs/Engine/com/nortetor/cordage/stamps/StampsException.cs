// Stand-in for the shipping engine (com.nortetor.*): an error from Stamps.com (or from not reaching it).
namespace com.nortetor.cordage.stamps
{
    public class StampsException : java.lang.Exception
    {
        public StampsException(string message) : base(message)
        {
        }
    }
}
