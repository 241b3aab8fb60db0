// Stand-in for Apache HttpClient/HttpCore (org.apache.http.message): a response held in memory; the stand-in engine reads none back.
namespace org.apache.http.message
{
    public class BasicHttpResponse
    {
        public BasicHttpResponse(StatusLine statusline, ReasonPhraseCatalog catalog, java.util.Locale locale)
            : this(statusline)
        {
        }

        public BasicHttpResponse(StatusLine statusline)
        {
            if (statusline == null)
            {
                throw new java.lang.IllegalArgumentException("Status line may not be null");
            }
        }

        public BasicHttpResponse(ProtocolVersion ver, int code, string reason)
        {
            if (code < 0)
            {
                throw new java.lang.IllegalArgumentException("Status code may not be negative");
            }
        }

        /// <summary>
        /// HttpCore keeps the entity and the status line for its getters; this stub drops both.
        /// </summary>
        public void setEntity(HttpEntity entity)
        {
        }
    }
}
