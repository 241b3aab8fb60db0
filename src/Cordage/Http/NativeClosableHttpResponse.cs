/*
 * Lets a plain Apache response object be returned where a closeable response is required; the
 * constructors only forward to the base response.
 */
using java.util;
using org.apache.http;
using org.apache.http.client.methods;
using org.apache.http.message;

namespace ReadyShipper.Cordage.Http
{
    public class NativeClosableHttpResponse : BasicHttpResponse, CloseableHttpResponse
    {
        public NativeClosableHttpResponse(StatusLine statusline, ReasonPhraseCatalog catalog, Locale locale)
            : base(statusline, catalog, locale)
        {
        }

        public NativeClosableHttpResponse(StatusLine statusline)
            : base(statusline)
        {
        }

        public NativeClosableHttpResponse(ProtocolVersion ver, int code, string reason)
            : base(ver, code, reason)
        {
        }


        /// <summary>
        /// Dispose and close are both empty, so closing this response releases nothing and repeated
        /// calls have no effect.
        /// </summary>
        public void Dispose()
        {
        }

        public void close()
        {
        }
    }
}
