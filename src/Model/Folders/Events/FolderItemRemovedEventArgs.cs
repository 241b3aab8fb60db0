namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderItemRemovedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemRemovedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderItemRemovedEventArgs : System.EventArgs
    {
        public int Index { get; }
        public int UIIndex { get; }
        /// <summary>
        /// Id is nullable, so a removal may be reported without an id; reading Id.Value then
        /// throws, so handlers check HasValue first.
        /// </summary>
        public long? Id { get; }

        /// <summary>
        /// Index and uiIndex are both int and given in that order; swapping them still compiles.
        /// </summary>
        public FolderItemRemovedEventArgs(int index, int uiIndex, long? id)
        {
            Index = index;
            UIIndex = uiIndex;
            Id = id;
        }
    }
}
