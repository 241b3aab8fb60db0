using ReadyShipper.Model.Folders;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// The packagings of the organization, as ReadyCloud lists them.
    /// </summary>
    public class PackagingsFolderViewModel : CompactPackagingFolder
    {
        public override string Title => "Packagings";
    }
}
