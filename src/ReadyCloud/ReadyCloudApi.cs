using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using com.nortetor.cordage.readycloud;
using com.nortetor.cordage.readycloud.exceptions;
using ReadyShipper.DorsaLor;
using ReadyShipper.Model;

namespace ReadyShipper.ReadyCloud
{
    /// <summary>
    /// Limits and addresses of the online service, and the sign-in look-up of a token's
    /// organizations. Addresses follow the endpoint of the engine's cloud client, which the stage
    /// mode preferences can change at start.
    /// </summary>
    public static class ReadyCloudApi
    {
        public const byte MaximumRetries = 3;

        public const int MaximumOrdersPerPage = 50;

        /// <summary>
        /// Null when the organizations cannot be loaded, for example with a token the service
        /// refuses, so callers treat it as a failed sign-in.
        /// </summary>
        public static List<Organization> AuthenticateAndLoadAllOrganizations(string token)
        {
            try
            {
                return ReadyCloudApiClient.Organizations.getAll(token)
                    .ToNativeList<com.nortetor.cordage.readycloud.models.Organization>()
                    .Select(organization => new Organization(organization))
                    .ToList();
            }
            catch (Exception ex)
            {
                ex.Log("Failed to load organizations.");
                return null;
            }
        }

        public static string GetEndPointHost()
        {
            return ReadyCloudApiClient.getEndPointHost();
        }

        public static string GetLoginURL()
        {
            return ReadyCloudApiClient.getEndPoint() + "/accounts/login/";
        }

        public static string GetSignUpURL()
        {
            return ReadyCloudApiClient.getEndPoint() + "/accounts/signup/";
        }

        /// <summary>
        /// The implicit-grant authorize page; the service sends the token back to the auth_code
        /// page in the address fragment.
        /// </summary>
        public static string GetOAuth2AuthorizeURL()
        {
            var endPoint = ReadyCloudApiClient.getEndPoint();
            return $"{endPoint}/api/v1/oauth2/authorize?response_type=token" +
                   $"&client_id={Uri.EscapeDataString(DorsaLorApi.GetClientKey() ?? string.Empty)}" +
                   $"&redirect_uri={Uri.EscapeDataString(endPoint + "/api/v1/oauth2/auth_code")}";
        }

        /// <summary>
        /// Runs a call to the service on a pool thread, trying again up to retries times, a second
        /// longer each time, while it fails to download. Gives the default value once cancelled;
        /// the last failure is thrown.
        /// </summary>
        internal static async Task<T> CallWithRetriesAsync<T>(Func<T> call, byte retries, CancellationTokenSource cancelSource)
        {
            for (var attempt = 0; ; attempt++)
            {
                if (cancelSource?.IsCancellationRequested == true)
                {
                    return default(T);
                }

                try
                {
                    return await Task.Run(call);
                }
                catch (DownloadException ex) when (attempt < retries)
                {
                    Log.Info("Request to the online service failed ({0}), retrying.", ex.Message);
                    await Task.Delay(TimeSpan.FromSeconds(attempt + 1));
                }
            }
        }
    }
}
