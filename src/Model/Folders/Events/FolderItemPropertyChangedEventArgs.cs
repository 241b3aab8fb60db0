namespace ReadyShipper.Model.Folders.Events
{
    /// <summary>
    /// Property-change notice; the same constraints apply as for every folder handler.
    /// </summary>
    public delegate void FolderItemPropertyChangedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemPropertyChangedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();
}
