/*
 * Reports an item whose UI position changed, carrying one content index with old and new UI
 * indexes, unlike FolderItemMovedEventArgs, which also has old and new content indexes.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderUIItemMovedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderUIItemMovedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderUIItemMovedEventArgs : System.EventArgs
    {
        public int Index { get; }
        public int OldUIIndex { get; }
        public long Id { get; }
        public int NewUIIndex { get; }

        /// <summary>
        /// Parameter order is index, old UI index, id, new UI index, differing from
        /// FolderItemMovedEventArgs, where id comes first.
        /// </summary>
        public FolderUIItemMovedEventArgs(int index, int oldUIIndex, long id, int newUIIndex)
        {
            Index = index;
            OldUIIndex = oldUIIndex;
            Id = id;
            NewUIIndex = newUIIndex;
        }
    }
}
