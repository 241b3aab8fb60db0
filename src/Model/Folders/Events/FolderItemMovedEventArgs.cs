namespace ReadyShipper.Model.Folders.Events
{
    /// <summary>
    /// Item-move notice; the sender is typed as the folder, not as object.
    /// </summary>
    public delegate void FolderItemMovedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemMovedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();
}
