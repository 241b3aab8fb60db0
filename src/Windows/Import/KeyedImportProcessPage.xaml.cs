/*
 * Imports one order per entered ID. Navigating clears the ID, and a map that is not ODBC needs a
 * file picked before the page is entered. Both the Import button and the Enter key go through
 * ImportOrder. ImportOrder ignores blank input and input that arrives while an import is running;
 * after each import it clears the box and refocuses it for the next ID.
 */
using System.Windows;
using System.Windows.Input;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for KeyedImportProcessPage.xaml: imports one order at a time by the order
    /// ID the user types or scans; Enter starts the import and the box is then cleared for the next.
    /// </summary>
    public partial class KeyedImportProcessPage : ProcessPage, IMapWizardGoBackNavigation
    {
        public ImportProcessViewModel ImportViewModel => (ImportProcessViewModel) ViewModel;

        public KeyedImportProcessPage()
            : base(new ImportProcessViewModel())
        {
            InitializeComponent();
        }

        public override bool Navigating(IMap map, byte page)
        {
            // Cleared before the other checks, so an ID left from an earlier visit is not imported
            // again.
            ImportViewModel.OrderStartId = null;
            return base.Navigating(map, page)
                   && map != null
                   && (map.IsOdbc || ImportProcessPage.SelectFile(ViewModel));
        }

        public override void Navigated()
        {
            OrderKeyTextBox.Focus();
        }

        public void GoBackButtonClickedHandler()
        {
            // The back button stops any import in progress before the window moves to the previous
            // step.
            ImportViewModel.CancelImport();
        }

        private async void ImportOrder()
        {
            // Ignores a blank ID, and a second Enter while the previous order is still importing.
            if (string.IsNullOrWhiteSpace(ImportViewModel.OrderStartId) || ViewModel.IsInProgress)
            {
                return;
            }

            await ImportViewModel.StartImportAsync();
            // Cleared only after the import task completes, so the ID stays in the box while it is
            // imported.
            ImportViewModel.OrderStartId = null;
            OrderKeyTextBox.Focus();
        }

        private void btnImportClick(object sender, RoutedEventArgs e)
        {
            ImportOrder();
        }

        private void OrderKeyTextBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
            {
                return;
            }

            // A TextBox binding updates its source on lost focus by default, so the typed ID is
            // pushed to OrderStartId here, before ImportOrder reads it.
            OrderKeyTextBox.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty)?.UpdateSource();
            ImportOrder();
        }
    }
}
