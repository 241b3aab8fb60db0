namespace ReadyShipper.Model.Folders.Events
{
    /// <summary>
    /// Removal notice; the filter type arguments must match the raising folder exactly.
    /// </summary>
    public delegate void FolderItemRemovedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderItemRemovedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();
}
