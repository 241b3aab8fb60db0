/*
 * Model entries that expose a URL string.
 */
namespace ReadyShipper.ReadyCloud
{
    public interface IReadyCloudModelEntry
    {
        string Url { get; }
    }
}
