/*
 * Sets WinHTTP to accept gzip and deflate compressed responses, and marks every request it sends
 * as HTTP/2.0 before passing it to the base handler.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Cordage.Http
{
    public class Http2CustomHandler : System.Net.Http.WinHttpHandler
    {
        public Http2CustomHandler()
        {
            AutomaticDecompression = DecompressionMethods.GZip
                                     | DecompressionMethods.Deflate;
        }

        protected override Task<System.Net.Http.HttpResponseMessage> SendAsync(System.Net.Http.HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Any version the caller already set on the request is replaced.
            request.Version = new Version("2.0");
            return base.SendAsync(request, cancellationToken);
        }
    }
}
