// Stand-in for org.json (org.json): the exception of malformed JSON text.
namespace org.json
{
    public class JSONException : java.lang.RuntimeException
    {
        public JSONException(string message) : base(message)
        {
        }
    }
}
