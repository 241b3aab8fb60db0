/*
 * Bridges Unirest's Apache-style client to a .NET HttpClient: Install registers an adapter whose
 * doExecute chooses, per request, between the native client and the Apache client taken from
 * Unirest's options. The native path converts the Apache request to an HTTP/2 HttpRequestMessage
 * and sends it, then wraps the status, version, body and content type back into an Apache
 * response. Both clients are held for the adapter's lifetime, and Dispose or close releases both.
 */
namespace ReadyShipper.Cordage.Http
{
    using ikvm.extensions;
    using java.lang;
    using org.apache.commons.io;
    using org.apache.http.client.methods;
    using org.apache.http.entity;
    using org.apache.http.impl.client;
    using org.apache.http.@params;
    using com.mashape.unirest.http;
    using com.mashape.unirest.http.options;
    using ReadyShipper.Diagnostic.ErrorHandling;
    using ReadyShipper.Windows.Main;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;
    using System.Threading;
    using org.apache.http;
    using org.apache.http.conn;
    using org.apache.http.protocol;
    using HttpHelper = com.nortetor.cordage.readycloud.HttpHelper;
    using Exception = System.Exception;
    using HttpHost = org.apache.http.HttpHost;
    using ProtocolVersion = org.apache.http.ProtocolVersion;
    using RequestLine = org.apache.http.RequestLine;
    using Version = System.Version;

    public class HttpClientAdapter : CloseableHttpClient, IDisposable
    {
        private readonly System.Net.Http.HttpClient nativeClient;
        private readonly CloseableHttpClient delegator;

        public HttpClientAdapter() : this(new System.Net.Http.HttpClient(new Http2CustomHandler()))
        {
        }
       

        public HttpClientAdapter(System.Net.Http.HttpClient nativeClient)
        {
            this.nativeClient = nativeClient;
            try
            {
                // The fallback client is read from Unirest's options; on any failure the options
                // are refreshed and read once more, and a second failure escapes the constructor.
                delegator = (CloseableHttpClient) Options.getOption(Option.HTTPCLIENT);
            }
            catch (Exception)
            {
                ErrorTracking.AddDevMessage("Unable to get http client. Trying to refresh and get it again.");
                Options.refresh();
                delegator = (CloseableHttpClient) Options.getOption(Option.HTTPCLIENT);
            }
        }
        
        public static void Install()
        {
            Unirest.setHttpClient(new HttpClientAdapter());
            Log.Info("C# HTTP Client installed.");
        }

        public override void close()
        {
            Dispose();
        }

        public override ClientConnectionManager getConnectionManager()
        {
            // The returned manager is built from both the native client and the fallback client's
            // manager, so callers of this method see both.
            return new DelegatorClientConnectionManager(nativeClient, delegator.getConnectionManager());
        }

        public override HttpParams getParams()
        {
            return delegator.getParams();
        }

        protected override CloseableHttpResponse doExecute(HttpHost httpHost, HttpRequest httpRequest, HttpContext httpContext)
        {
            string upperCasedMethod = httpRequest.getRequestLine().getMethod().toUpperCase();
            // GET and POST go to the native client unless the URI contains one of the listed
            // fragments; every other method goes straight to the fallback client.
            if (upperCasedMethod.Equals("GET") || upperCasedMethod.Equals("POST"))
            {
                string uri = httpRequest.getRequestLine().getUri();
                if (uri.contains("/products/") || uri.contains("/claims/uploadDocument") || uri.contains("/views/orders") 
                    || uri.contains("/claims/status") || uri.contains("dhl.com") || uri.contains("amazon.com")) 
                {
                    return delegator.execute(httpHost, httpRequest, httpContext);
                }
            }
            else
            {
                return delegator.execute(httpHost, httpRequest, httpContext);
            }

            try
            {
                var nativeRequest = CreateHttpRequestMessage(httpRequest);
                // The async send is blocked on with Result, so the calling thread waits for the
                // full response.
                using (var response = nativeClient.SendAsync(nativeRequest, CancellationToken.None).Result)
                {
                    using (var entity = response.Content)
                    {
                        // The status check runs before the body is read, using the numeric status
                        // and the request URI.
                        HttpHelper.checkStatusCode((int)response.StatusCode, httpRequest.getRequestLine().getUri());
                        byte[] body = entity.ReadAsByteArrayAsync().Result;
                        // The body is read twice: the bytes become the returned entity, and the
                        // string is used only in the debug log.
                        string content = entity.ReadAsStringAsync().Result;

                        Log.Debug($"Request: {httpRequest.getRequestLine().getUri()}, " +
                                  $"method: {upperCasedMethod}, " +
                                  $"Response HTTP Version: {response.Version}, " +
                                  $"content: {content}");
                        Log.Debug($"Response: {response}");
                        // The .NET version maps onto an Apache ProtocolVersion, so HTTP/2.0
                        // becomes ("HTTP", 2, 0).
                        var result = new NativeClosableHttpResponse(new ProtocolVersion("HTTP", response.Version.Major, response.Version.Minor), (int) response.StatusCode, response.ReasonPhrase);
                        var bodyEntity = new ByteArrayEntity(body);
                        // The content type comes from the response content headers and is null
                        // when the response has none.
                        bodyEntity.setContentType(entity.Headers.ContentType?.ToString());
                        result.setEntity(bodyEntity);
                        return result;
                    }
                }
            }
            catch (Exception e)
            {
                // A timeout is turned into a 500 response with an empty reason and empty body, and
                // a message is shown to the user. Any other exception is logged and rethrown
                // unchanged.
                if (e.IsNetworkTimeout())
                {
                    e.Log();
                    MainWindow.AddErrorLogWithDispatcher("Network problems. The operation timed out. See logs for details."); 
                    var res = new NativeClosableHttpResponse(new ProtocolVersion("HTTP", 1, 1), 500, "");
                    res.setEntity(new StringEntity(""));
                    return res;
                } 
                else
                {
                    e.Log("Failed to run HTTP request.");
                    throw;
                }
            }
        }

        /// <summary>
        /// HttpRequestMessage.Headers.Add throws for content-level header names, so these are
        /// skipped when copying headers. The Content-Type header reaches the request through the
        /// StringContent media type instead.
        /// </summary>
        private static readonly HashSet<string> contentHeaderNames = new HashSet<string> { "Allow", "Expires", "Last-Modified", "Content-Type", "Content-Range", "Content-Length", "Content-Disposition", "Content-Encoding", "Content-Language", "Content-Location", "Content-MD5" };

        public static HttpRequestMessage CreateHttpRequestMessage(HttpRequest httpRequest)
        {
            RequestLine requestLine = httpRequest.getRequestLine();
            var result = new HttpRequestMessage();
            result.Method = new System.Net.Http.HttpMethod(requestLine.getMethod().toUpperCase());
            result.RequestUri = new Uri(requestLine.getUri());
            result.Version = new Version(2, 0);
            if (httpRequest is HttpEntityEnclosingRequest httpEntityEnclosingRequest)
            {
                var content = httpEntityEnclosingRequest.getEntity();
                // A POST body is always labelled application/json. Other entity-carrying methods
                // reuse the request's first Content-Type value.
                var needsJsonHeader = requestLine.getMethod().toUpperCase().Equals("POST");
                result.Content = new StringContent(
                    content: IOUtils.toString(content.getContent()),
                    encoding: Encoding.UTF8, 
                    mediaType: needsJsonHeader ? "application/json" : httpRequest.getFirstHeader("Content-Type")?.getValue());
            }

            foreach (var header in httpRequest.getAllHeaders())
            {
                if (!contentHeaderNames.Contains(header.getName()))
                {
                    result.Headers.Add(header.getName(), header.getValue());
                }
            }

            return result;
        }

        public void Dispose()
        {
            nativeClient.Dispose();
            delegator.close();
        }
    }
}
