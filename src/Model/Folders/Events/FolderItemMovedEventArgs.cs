/*
 * Reports an item moved within a CompactFolder, giving its content index and UI index both before
 * and after the move, since a UI position can differ from the content position, as
 * ICompactFolder.GetContentIndexByUIIndex shows.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderItemMovedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemMovedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderItemMovedEventArgs : System.EventArgs
    {
        public long Id { get; }
        public int OldIndex { get; }
        public int OldUIIndex { get; }
        public int NewIndex { get; }
        public int NewUIIndex { get; }

        /// <summary>
        /// Order is id, then the old pair, then the new pair, each pair content index before UI
        /// index; all four are int, so swapped arguments still compile.
        /// </summary>
        public FolderItemMovedEventArgs(long id, int oldIndex, int oldUIIndex, int newIndex, int newUIIndex)
        {
            Id = id;
            OldIndex = oldIndex;
            OldUIIndex = oldUIIndex;
            NewIndex = newIndex;
            NewUIIndex = newUIIndex;
        }
    }
}
