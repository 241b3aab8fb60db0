// Stand-in for the shipping engine (com.nortetor.*): thrown when the Pitney Bowes service refuses or cannot be reached.
namespace com.nortetor.cordage.pitneybowes
{
    public class PitneyBowesException : java.lang.Exception
    {
        public PitneyBowesException(string message) : base(message)
        {
        }
    }
}
