// Stand-in for the shipping engine (com.nortetor.*): thrown when rates are not supported for the order (its carrier or service has none).
namespace com.nortetor.cordage.caching
{
    public class NotSupportedCachingException : java.lang.Exception
    {
        public NotSupportedCachingException(string message) : base(message)
        {
        }
    }
}
