/*
 * CSV source step of the import wizard, implementing the wizard interfaces directly rather than
 * through a shared base page. Each arrival records the step, hands over the current map and clears
 * earlier state. The button picks a file, stores its name and parses it.
 */
using Microsoft.Win32;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.MapWizard;
using System.Windows.Controls;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for ImportPickCsvSourcePage.xaml
    /// </summary>
    public partial class ImportPickCsvSourcePage: Page, IMapWizardPage, IMapWizardNavigation, IMapWizardGoBackNavigation
    {
        public ImportPickCsvSourceViewModel ViewModel { get; }

        public ImportPickCsvSourcePage()
        {
            InitializeComponent();
            DataContext = ViewModel = new ImportPickCsvSourceViewModel();
        }

        public virtual bool Navigating(IMap map, byte page)
        {
            ctrlContent.ViewModel.SelectedPage = (ImportMapWizardPages)page;
            // The incoming map is assigned before Clear, so every visit starts from the current
            // map with previous parse results discarded.
            ViewModel.Map = map;
            ViewModel.Clear();
            return true;
        }

        public virtual void Navigated() { }

        private void btnSelectCSVFileClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog
            {
                DefaultExt = ".csv",
                Filter = "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*"
            };
            // The file name is stored and parsed only when the dialog returns true, so a cancel
            // keeps the earlier choice.
            if (dlg.ShowDialog() == true)
            {
                ViewModel.CsvFileName = dlg.FileName;
                ViewModel.ParseCsvFile(dlg.FileName);
            }
        }

        /// <summary>
        /// Going back needs no cleanup here, since Navigating clears the state on the next arrival.
        /// </summary>
        public void GoBackButtonClickedHandler() { }
    }
}
