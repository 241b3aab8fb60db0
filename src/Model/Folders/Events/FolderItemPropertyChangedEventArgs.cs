/*
 * Reports that a named property of one item in a CompactFolder changed, giving the item's index
 * and id with the property name; all three are fixed by the constructor and read-only.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderItemPropertyChangedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemPropertyChangedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderItemPropertyChangedEventArgs : System.EventArgs
    {
        public int Index { get; }
        public long Id { get; }
        public string PropertyName { get; }

        public FolderItemPropertyChangedEventArgs(int index, long id, string propertyName)
        {
            Index = index;
            Id = id;
            PropertyName = propertyName;
        }
    }
}
