/*
 * Lets a control expose a read-only text description through one property.
 */
namespace ReadyShipper.UserControls.Primitives
{
    public interface IHasDescription
    {
        string Description { get; }
    }
}
