/*
 * Reports the running assembly version, converts it to and from a text form whose letter suffix
 * encodes the revision, and asks a remote versions JSON whether an update is required.
 * CheckIfUpdateRequired downloads that JSON synchronously on the calling thread before reading the
 * flag.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using ReadyShipper.App.Version;
using Newtonsoft.Json;

namespace ReadyShipper.App
{
    public static class VersionService
    {
        public const string DefaultVersionsJsonUrl = @"https://apps.dorsalor.com/rs/versions.json";
        public const string DefaultSparkleAppCastXmlUrl = @"https://apps.dorsalor.com/rs/appcast.xml";

        public static string VersionServerHost => new Uri(DefaultVersionsJsonUrl).Host;

        public static System.Version GetCurrentVersion()
        {
            return typeof(ReadyShipperApplication).Assembly.GetName().Version;
        }

        public static string GetCurrentVersionString()
        {
            System.Version version = GetCurrentVersion();
            return $"{version.Major}.{version.Minor}.{version.Build}{Convert.ToChar('a' + version.Revision)}";
        }

        /// <summary>
        /// Check software update
        /// </summary>
        public static bool CheckIfUpdateRequired()
        {
            string jsonVersions = DownloadVersionsJsonString();
            var versions = JsonConvert.DeserializeObject<Versions>(jsonVersions);

            // A missing current-version entry is treated as requiring an update.
            return versions.CurrentVersion?.IsUpdateRequired ?? true;
        }

        public static string DownloadVersionsJsonString()
        {
            using (WebClient webClient = new WebClient())
            {
                return webClient.DownloadString(DefaultVersionsJsonUrl);
            }
        }

        public static System.Version Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            // Only three numeric parts plus an optional single lowercase letter match; anything
            // else returns null.
            var match = Regex.Match(value, @"^(\d+)\.(\d+)\.(\d+)([a-z]?)$");
            if (!match.Success)
                return null;

            int major = int.Parse(match.Groups[1].Value);
            int minor = int.Parse(match.Groups[2].Value);
            int build = int.Parse(match.Groups[3].Value);
            // Appending 'a' makes an absent suffix read as 'a': "1.2.3" gives revision 0, "1.2.3c"
            // gives 'c' - 'a' = 2.
            int revision = (match.Groups[4].Value + 'a')[0] - 'a';

            return new System.Version(major, minor, build, revision);
        }
    }
}
