// Stand-in for the shipping engine (com.nortetor.*): thrown when rates could not be fetched and cached.
namespace com.nortetor.cordage.caching
{
    public class CachingFailedException : java.lang.Exception
    {
        public CachingFailedException(string message) : base(message)
        {
        }
    }
}
