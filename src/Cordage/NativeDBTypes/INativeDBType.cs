/*
 * Contract exposing only whether a value has been set.
 */
namespace ReadyShipper.Cordage.NativeDBTypes
{
    public interface INativeDBType
    {
        bool IsSet { get; }
    }
}
