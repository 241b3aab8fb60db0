using ReadyShipper.Model.Filters;

namespace ReadyShipper.Model.Folders
{
    /// <summary>
    /// A folder with a filter, custom and broken content flags, and custom content loading.
    /// </summary>
    public interface IFolderWithFilter<T> : IFolder
    {
        IFolderFilter<T> Filter { get; }
        bool CustomContent { get; }
        bool BrokenContent { get; }
        void LoadCustomContent();
    }
}
