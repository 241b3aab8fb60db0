/*
 * Lists the ids of items a CompactFolder dropped as not found, the counterpart of
 * ICompactFolder.RemoveNotFoundItems.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderNotFoundItemsRemovedEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderNotFoundItemsRemovedEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderNotFoundItemsRemovedEventArgs : System.EventArgs
    {
        public System.Collections.Generic.List<long> Ids { get; }

        /// <summary>
        /// The list reference is stored as passed, so later changes to it by the raiser are visible
        /// to handlers.
        /// </summary>
        public FolderNotFoundItemsRemovedEventArgs(System.Collections.Generic.List<long> ids)
        {
            Ids = ids;
        }
    }
}
