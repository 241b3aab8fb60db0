// Stand-in for the shipping engine (com.nortetor.*): checks the status of a response from the cloud order service.
namespace com.nortetor.cordage.readycloud
{
    public class HttpHelper
    {
        /// <summary>The engine turns refusals into sign-out and payment notices; the stand-in raises none, so this checks nothing.</summary>
        public static void checkStatusCode(int statusCode, string url)
        {
        }
    }
}
