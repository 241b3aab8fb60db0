/*
 * Delegate passing an item of type T with its old and new source, both typed as object.
 */
namespace ReadyShipper.Utils.Collections
{
    public delegate void ItemSourceChangedEventHandler<T>(object sender, T item, object oldSource, object newSource);
}
