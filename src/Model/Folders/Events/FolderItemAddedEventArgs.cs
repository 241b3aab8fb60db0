/*
 * Reports that an item with an id was added at an index of a CompactFolder; both values are set
 * once by the constructor and cannot change afterwards.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderItemAddedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemAddedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderItemAddedEventArgs : System.EventArgs
    {
        public int Index { get; }
        public long Id { get; }

        public FolderItemAddedEventArgs(int index, long id)
        {
            Index = index;
            Id = id;
        }
    }
}
