using ReadyShipper.ViewModels.Dialogs.Progress;

namespace ReadyShipper.ViewModels.Settings.Packagings
{
    /// <summary>
    /// Progress of searching the packaging pages for one packaging.
    /// </summary>
    public class PackagingSearchViewModel : ProgressIndicationViewModel
    {
        public PackagingSearchViewModel() : base("Packaging Search", "Searching for the packaging ...")
        {
        }
    }
}
