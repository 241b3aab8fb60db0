namespace ReadyShipper.Model.Folders.Events
{
    /// <summary>
    /// UI visibility notice; the sender is typed as the concrete folder with its filters.
    /// </summary>
    public delegate void FolderUIItemVisibilityChangedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderUIItemVisibilityChangedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();
}
