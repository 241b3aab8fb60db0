using com.nortetor.cordage.readycloud;
using ReadyShipper.ReadyCloud;

namespace ReadyShipper.DorsaLor
{
    /// <summary>
    /// The program's registration with the online service: its OAuth client key, and the same
    /// retry limit as ReadyCloudApi.
    /// </summary>
    public static class DorsaLorApi
    {
        public const byte MaximumRetries = ReadyCloudApi.MaximumRetries;

        public static string GetClientKey()
        {
            return ReadyCloudApiClient.getClientKey();
        }
    }
}
