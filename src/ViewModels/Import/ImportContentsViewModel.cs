/*
 * Holds the import map wizard's current page, raising a change notice only when the page really
 * changes.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.ViewModels.Dialogs.ProgressBar;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Import
{
    public class ImportContentsViewModel : ContentsViewModel
    {
        public ImportMapWizardPages SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                if (_selectedPage == value)
                {
                    return;
                }
                _selectedPage = value;
                OnPropertyChanged(nameof(SelectedPage));
            }
        }

        private ImportMapWizardPages _selectedPage;
    }
}
