/*
 * JSON object that reads one version-keyed entry into CurrentVersion.
 */
using Newtonsoft.Json;

namespace ReadyShipper.App.Version
{
    public class Versions
    {
        [JsonProperty("10.4.5")]
        public VersionInformation CurrentVersion { get; set; }
    }
}
