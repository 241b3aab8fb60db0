/*
 * Reports the count of items in a CompactFolder's UI view as a single number, with no page count,
 * unlike the content count event.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderUIItemsCountChangedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderUIItemsCountChangedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderUIItemsCountChangedEventArgs : System.EventArgs
    {
        public int ItemsCount { get; }

        public FolderUIItemsCountChangedEventArgs(int itemsCount)
        {
            ItemsCount = itemsCount;
        }
    }
}
