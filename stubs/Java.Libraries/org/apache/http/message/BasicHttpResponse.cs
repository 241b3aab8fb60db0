// Stand-in for Apache HttpClient/HttpCore (org.apache.http.message): a response held in memory: status and body.
using org.apache.http;

namespace org.apache.http.message
{
    public class BasicHttpResponse
    {
        private readonly StatusLine _statusLine;
        private readonly ProtocolVersion _version;
        private readonly int _code;
        private readonly string _reason;
        private HttpEntity _entity;

        public BasicHttpResponse(StatusLine statusline, ReasonPhraseCatalog catalog, java.util.Locale locale)
            : this(statusline)
        {
        }

        public BasicHttpResponse(StatusLine statusline)
        {
            _statusLine = statusline ?? throw new java.lang.IllegalArgumentException("Status line may not be null");
        }

        public BasicHttpResponse(ProtocolVersion ver, int code, string reason)
        {
            if (code < 0)
            {
                throw new java.lang.IllegalArgumentException("Status code may not be negative");
            }
            _version = ver;
            _code = code;
            _reason = reason;
        }

        public void setEntity(HttpEntity entity)
        {
            _entity = entity;
        }
    }
}
