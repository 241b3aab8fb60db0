using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for ImportProcessPage.xaml: imports orders with the selected map.
    /// </summary>
    public partial class ImportProcessPage : ProcessPage
    {
        public ImportProcessViewModel ImportViewModel => (ImportProcessViewModel) ViewModel;

        public ImportProcessPage()
            : base(new ImportProcessViewModel())
        {
            InitializeComponent();
        }

        /// <summary>
        /// ODBC maps read their own source; other maps need the file to import, and navigation is
        /// refused unless the user picks one.
        /// </summary>
        public override bool Navigating(IMap map, byte page)
        {
            return base.Navigating(map, page)
                   && map != null
                   && (map.IsOdbc || SelectFile(ViewModel));
        }

        /// <summary>
        /// The user is asked only while an import is running; false when the user declines.
        /// </summary>
        public async Task<bool> CancelAsync()
        {
            if (ViewModel.IsInProgress && !UIDiagnostic.Ask("Are you sure you want to cancel the import?", "Question"))
            {
                return false;
            }

            ImportViewModel.CancelImport();
            await ViewModel.WaitAsync();

            return true;
        }

        internal static bool SelectFile(IProcessViewModel viewModel)
        {
            var dialog = new OpenFileDialog
            {
                Title = "Import Orders",
                DefaultExt = ".csv",
                Filter = "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*"
            };

            if (viewModel.Map.IsXml || viewModel.Map.IsPartyPlanSolutionsXml)
            {
                dialog.DefaultExt = ".xml";
                dialog.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            }

            if (dialog.ShowDialog() != true)
            {
                return false;
            }

            viewModel.FileName = dialog.FileName;
            return true;
        }

        private async void btnImportClick(object sender, RoutedEventArgs e)
        {
            await ImportViewModel.StartImportAsync();
        }

        private async void btnCancelClick(object sender, RoutedEventArgs e)
        {
            if (!await CancelAsync())
            {
                return;
            }
            ImportOrderWindow.Instance.NavigateToMainPage();
        }
    }
}
