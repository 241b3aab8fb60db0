/*
 * Reports a change in the visibility of an item of a CompactFolder, with its content index, prior
 * UI index, id and new state.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderUIItemVisibilityChangedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderUIItemVisibilityChangedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderUIItemVisibilityChangedEventArgs : System.EventArgs
    {
        public int Index { get; }
        public int OldUIIndex { get; }
        public long Id { get; }
        /// <summary>
        /// State is a nullable bool: true, false or null; reading State.Value throws when it is
        /// null.
        /// </summary>
        public bool? State { get; }

        public FolderUIItemVisibilityChangedEventArgs(int index, int oldUIIndex, long id, bool? state)
        {
            Index = index;
            OldUIIndex = oldUIIndex;
            Id = id;
            State = state;
        }
    }
}
