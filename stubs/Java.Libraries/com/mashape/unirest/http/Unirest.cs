// Stand-in for Unirest (com.mashape.unirest.http): the entry point of the Unirest HTTP library.
using com.mashape.unirest.http.options;

namespace com.mashape.unirest.http
{
    public static class Unirest
    {
        /// <summary>Makes the given client the one Unirest sends its requests through.</summary>
        public static void setHttpClient(org.apache.http.impl.client.CloseableHttpClient httpClient)
        {
            Options.setOption(Option.HTTPCLIENT, httpClient);
        }
    }
}
