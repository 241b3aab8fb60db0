/*
 * Delegate for an item property change, passing the sender and the property name.
 */
namespace ReadyShipper.Utils.Collections
{
    public delegate void ItemPropertyChangedEventHandler<T>(object sender, string propertyName);
}
