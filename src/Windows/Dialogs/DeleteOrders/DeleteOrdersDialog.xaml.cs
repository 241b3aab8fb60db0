using System.Windows;
using ReadyShipper.ViewModels.DeleteOrders;

namespace ReadyShipper.Windows.Dialogs.DeleteOrders
{
    /// <summary>
    /// Asks whether the selected orders are to be deleted; ShowDialog gives true for Delete.
    /// </summary>
    public partial class DeleteOrdersDialog : ChildWindow
    {
        public DeleteOrdersDialog(int count)
        {
            InitializeComponent();
            DataContext = new DeleteOrdersDialogViewModel { Count = count };
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
