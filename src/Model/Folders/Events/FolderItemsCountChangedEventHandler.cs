/*
 * Carries a CompactFolder's item count and page count exactly as the raiser passes them; nothing
 * here computes one from the other or checks that they agree, so both come from the sender.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderItemsCountChangedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemsCountChangedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderItemsCountChangedEventArgs : System.EventArgs
    {
        public int ItemsCount { get; }
        public int PagesCount { get; }

        public FolderItemsCountChangedEventArgs(int itemsCount, int pagesCount)
        {
            ItemsCount = itemsCount;
            PagesCount = pagesCount;
        }
    }
}
