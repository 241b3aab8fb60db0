using ReadyShipper.Enumerators;
using ReadyShipper.Model.Export;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Export
{
    /// <summary>
    /// State of the export window: the map being used or edited and the page shown.
    /// </summary>
    public class ExportViewModel : PropertyNotifier
    {
        private ExportOrderMap _selectedMap;
        private ExportMapWizardPages _currentPage = ExportMapWizardPages.MapsPage;

        public ExportOrderMap SelectedMap
        {
            get => _selectedMap;
            set
            {
                if (Equals(_selectedMap, value))
                    return;
                _selectedMap = value;
                OnPropertyChanged();
            }
        }

        public ExportMapWizardPages CurrentPage
        {
            get => _currentPage;
            set
            {
                if (_currentPage == value)
                    return;
                _currentPage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A page outside the wizard, or the last one, leads back to the list of maps.
        /// </summary>
        public ExportMapWizardPages GetNextWizardPage()
        {
            if (CurrentPage < ExportMapWizardPages.FirstWizardPage || CurrentPage >= ExportMapWizardPages.LastWizardPage)
                return ExportMapWizardPages.MapsPage;

            return CurrentPage + 1;
        }

        /// <summary>
        /// The list of maps stays put; a page outside the wizard leads back to it.
        /// </summary>
        public ExportMapWizardPages GetPreviousWizardPage()
        {
            if (CurrentPage <= ExportMapWizardPages.FirstWizardPage || CurrentPage > ExportMapWizardPages.LastWizardPage)
                return ExportMapWizardPages.MapsPage;

            return CurrentPage - 1;
        }
    }
}
