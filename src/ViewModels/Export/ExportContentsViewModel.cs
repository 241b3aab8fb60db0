using ReadyShipper.Enumerators;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Export
{
    /// <summary>
    /// Wizard contents view model that tracks which export map wizard page is shown.
    /// </summary>
    public class ExportContentsViewModel : ContentsViewModel
    {
        private ExportMapWizardPages _selectedPage;

        public ExportMapWizardPages SelectedPage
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
    }
}
