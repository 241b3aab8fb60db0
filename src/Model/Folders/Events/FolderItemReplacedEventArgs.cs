/*
 * Reports that the item at an index of a CompactFolder now has a new id in place of an old one;
 * the index is the same for both ids, only the id changes.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderItemReplacedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemReplacedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderItemReplacedEventArgs : System.EventArgs
    {
        public int Index { get; }
        public long OldId { get; }
        public long NewId { get; }

        public FolderItemReplacedEventArgs(int index, long oldId, long newId)
        {
            Index = index;
            OldId = oldId;
            NewId = newId;
        }
    }
}
