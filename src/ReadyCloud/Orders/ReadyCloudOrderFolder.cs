using ReadyShipper.Model.Folders;

namespace ReadyShipper.ReadyCloud.Orders
{
    /// <summary>
    /// An order folder filled page by page from ReadyCloud; its title is fixed at creation.
    /// </summary>
    public abstract class ReadyCloudOrderFolder : CompactOrderFolder
    {
        protected ReadyCloudOrderFolder(string title)
        {
            Title = title;
        }

        public override string Title { get; }

        /// <summary>
        /// Drops what was loaded and any broken-content mark, so the next request loads the folder
        /// from the start.
        /// </summary>
        public void Init()
        {
            BrokenContent = false;
            Reset();
        }
    }
}
