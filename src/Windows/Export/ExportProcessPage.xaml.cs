/*
 * Final wizard page, which runs the export. Before it can be shown it requires a map and, for
 * non-ODBC maps, an output file chosen by the user. The Export button starts the export, and
 * cancelling asks for confirmation while an export runs and then waits for the view model to
 * finish. When the export completes, the window returns to the maps page and a log entry links to
 * the file that was written.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ReadyShipper.Constants;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Export;
using ReadyShipper.Windows.Main;
using ReadyShipper.Windows.MapWizard;

using Microsoft.Win32;

namespace ReadyShipper.Windows.Export {
    public partial class ExportProcessPage {
        public ExportProcessViewModel ExportViewModel => (ExportProcessViewModel) ViewModel;

        public ExportProcessPage() : base(new ExportProcessViewModel()) {
            InitializeComponent();
            ExportViewModel.ExportCompleted += ViewModel_ExportCompleted;
        }

        private void ViewModel_ExportCompleted(ExportProcessViewModel sender, string filePath) {
            ExportOrderWindow.Instance.NavigateToMainPage();

            if (string.IsNullOrWhiteSpace(filePath)) {
                return;
            }

            MainWindow.AddLogWithDispatcher(
                $"Exported to <a href='{"file://" + System.Web.HttpUtility.UrlPathEncode(filePath)}'>{filePath}</a>.",
                SeverityLevel.Warn, null, Brushes.Green);
        }

        /// <summary>
        /// Short-circuiting means the save dialog opens only after the base check passes, the map
        /// is non-null, and the map is not ODBC.
        /// </summary>
        public override bool Navigating(IMap map, byte page) {
            return base.Navigating(map, page)
                   && map != null
                   && (map.IsOdbc || SelectFile());
        }

        public async Task<bool> CancelAsync() {
            // The user is asked only while an export is running. The method returns false only
            // when the user declines, and when idle the cancel goes ahead without a prompt.
            if (ViewModel.IsInProgress && !UIDiagnostic.Ask("Are you sure you want to cancel the export?", "Question")) {
                return false;
            }

            ExportViewModel.CancelExport();
            await ViewModel.WaitAsync();

            return true;
        }

        private bool SelectFile() {
            if (ViewModel.Map == null) {
                return false;
            }

            var selectFileDialog = new SaveFileDialog {
                Title = "Export Orders",
                DefaultExt = ".csv",
                Filter = "CSV Files (*.csv)|*.csv|All Files (*.*)|*.*"
            };

            // CSV is the default. IsXml is checked before IsPartyPlanSolutionsXml, so a map with
            // both flags gets the TrueOrder filter.
            if (ViewModel.Map.IsXml) {
                selectFileDialog.DefaultExt = ".xml";
                selectFileDialog.Filter = "TrueOrder XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            }
            else if (ViewModel.Map.IsPartyPlanSolutionsXml) {
                selectFileDialog.DefaultExt = ".xml";
                selectFileDialog.Filter = "Party Plan Solutions XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            }

            if (selectFileDialog.ShowDialog() != true) {
                return false;
            }

            ViewModel.FileName = selectFileDialog.FileName;
            return true;
        }

        private void btnExportClick(object sender, RoutedEventArgs e) {
            // The returned task is not awaited, so the click handler returns immediately.
            ExportViewModel.StartExportAsync();
        }

        private async void btnCancelClick(object sender, RoutedEventArgs e) {
            if (!await CancelAsync()) {
                return;
            }
            ExportOrderWindow.Instance.NavigateToMainPage();
        }
    }
}
