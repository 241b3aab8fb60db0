/*
 * Holds the import wizard's state: the chosen order map and the current page. Each setter raises a
 * change notification only when the value really changes. GetNextWizardPage and
 * GetPreviousWizardPage only compute the target page from CurrentPage and do not change it, so a
 * caller must assign the result back to CurrentPage.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Import;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Import
{
    public class ImportViewModel : PropertyNotifier
    {
        private OrderMap _selectedMap;

        public OrderMap SelectedMap
        {
            get => _selectedMap;
            set
            {
                // Equals also covers null, so setting null over null, or an equal map, raises no
                // notification.
                if (Equals(_selectedMap, value))
                    return;
                _selectedMap = value;
                OnPropertyChanged();
            }
        }

        private ImportMapWizardPages _currentPage = ImportMapWizardPages.MapsPage;

        public ImportMapWizardPages CurrentPage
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

        public ImportMapWizardPages GetNextWizardPage()
        {
            // A page outside MapsPage..LastWizardPage goes back to MapsPage.
            if (CurrentPage < ImportMapWizardPages.MapsPage || CurrentPage >
                ImportMapWizardPages.LastWizardPage)
                return ImportMapWizardPages.MapsPage;

            // Relies on the pages being declared in consecutive order; moving past
            // LastWizardPage wraps around to MapsPage.
            ImportMapWizardPages nextPage = CurrentPage + 1;
            if (nextPage > ImportMapWizardPages.LastWizardPage)
                nextPage = ImportMapWizardPages.MapsPage;
            return nextPage;
        }

        /// <summary>
        /// Going back never wraps: MapsPage itself and any page outside the range both return
        /// MapsPage. For example, the page after MapsPage steps back to MapsPage.
        /// </summary>
        public ImportMapWizardPages GetPreviousWizardPage()
        {
            if (CurrentPage <= ImportMapWizardPages.MapsPage || CurrentPage >
                ImportMapWizardPages.LastWizardPage)
                return ImportMapWizardPages.MapsPage;

            ImportMapWizardPages nextPage = CurrentPage - 1;
            if (nextPage < ImportMapWizardPages.MapsPage)
                nextPage = ImportMapWizardPages.MapsPage;
            return nextPage;
        }
    }
}
