using System.Windows;

namespace ReadyShipper.Windows.Export
{
    /// <summary>
    /// Interaction logic for DeleteExportMapWindow.xaml: asks whether the selected export map is
    /// deleted. Result is true only when the user confirms.
    /// </summary>
    public partial class DeleteExportMapWindow : BaseWindow
    {
        public bool Result { get; private set; }

        public DeleteExportMapWindow()
        {
            InitializeComponent();
        }

        private void btnDeleteClick(object sender, RoutedEventArgs e)
        {
            Result = true;
            Close();
        }

        private void btnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
