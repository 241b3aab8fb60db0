/*
 * Carries a CompactOrderFolder to event handlers; it is set at construction and only subclasses
 * can replace it.
 */
using ReadyShipper.Model.Folders;

namespace ReadyShipper.ViewModels.Main.Events
{
    public class FolderEventArgs
    {
        public CompactOrderFolder Folder { get; protected set; }

        public FolderEventArgs(CompactOrderFolder folder)
        {
            Folder = folder;
        }
    }
}
