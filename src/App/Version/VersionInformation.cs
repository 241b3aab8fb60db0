/*
 * JSON entry whose "require-update" flag defaults to true when absent.
 */
using Newtonsoft.Json;

namespace ReadyShipper.App.Version
{
    public class VersionInformation
    {
        [JsonProperty("require-update")]
        public bool IsUpdateRequired { get; set; } = true;
    }
}
