/*
 * Carries the reason a folder's content was found broken; the handler receives the CompactFolder
 * as sender, its type arguments constrained like the folder's own filter types.
 */
namespace ReadyShipper.Model.Folders.Events
{
    public delegate void FolderBrokenContentFoundEventHandler<T, NativeFilterT, RCFilterT>(CompactFolder<T, NativeFilterT, RCFilterT> sender, FolderBrokenContentFoundEventArgs args)
        where NativeFilterT : Filters.NativeFilter<T>, new()
        where RCFilterT : Filters.ReadyCloudFilter, new();

    public class FolderBrokenContentFoundEventArgs : System.EventArgs
    {
        public string Reason { get; }

        public FolderBrokenContentFoundEventArgs(string reason)
        {
            Reason = reason;
        }
    }
}
