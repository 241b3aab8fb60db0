// Stand-in for the shipping engine (com.nortetor.*): the failure every call to the cloud order service gives, as no server is reached.
using com.mashape.unirest.http.exceptions;

namespace com.nortetor.cordage.readycloud
{
    internal static class CloudUnreachable
    {
        internal static UnirestException Error()
        {
            return new UnirestException("The cloud order service cannot be reached: the stand-in connects to no server.");
        }
    }
}
