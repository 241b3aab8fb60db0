using System.Windows;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.Dialogs.Progress;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Maps the columns of a products CSV file to the product fields, then runs the import with a
    /// progress bar.
    /// </summary>
    public partial class ImportProductsWindow : ChildWindow
    {
        public ImportProductsWindow()
        {
            InitializeComponent();
        }

        public ImportProductsViewModel ViewModel =>
            ValidationHelper.CheckNotNull(DataContext as ImportProductsViewModel, null, nameof(ViewModel));

        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();

            var progressDialog = new ProgressBarDialog(ViewModel);
            progressDialog.Start();
            progressDialog.ShowDialog();

            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
