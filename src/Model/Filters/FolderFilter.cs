namespace ReadyShipper.Model.Filters
{
    /// <summary>
    /// The two filters of a folder: Native tests loaded entities, RC shapes the page requests.
    /// </summary>
    public class FolderFilter<T, NativeFilterT, RCFilterT> : IFolderFilter<T>
        where NativeFilterT : NativeFilter<T>, new()
        where RCFilterT : ReadyCloudFilter, new()
    {
        public NativeFilterT Native { get; } = new NativeFilterT();

        public RCFilterT RC { get; } = new RCFilterT();

        INativeFilter<T> IFolderFilter<T>.Native => Native;

        IReadyCloudFilter IFolderFilter<T>.RC => RC;
    }
}
