/*
 * Shows a message with confirm and cancel buttons and reports the choice through DialogResult:
 * true for confirm, false for cancel. The titles and button texts go to a view model that serves
 * as the data context.
 */
using System.Windows;
using ReadyShipper.ViewModels.Dialogs.Confirmation;

namespace ReadyShipper.Windows.Dialogs.Confirmation
{
    /// <summary>
    /// Interaction logic for ConfirmationDialog.xaml
    /// </summary>
    public partial class ConfirmationDialog : ChildWindow
    {
        public ConfirmationDialog(string message, string title, string titleSub = null, string confirmButtonText = "Ok", string cancelButtonText = "Cancel")
        {
            InitializeComponent();
            this.DataContext = new ConfirmationDialogViewModel(message, title, titleSub, confirmButtonText, cancelButtonText);

           

            // Pressing the left button anywhere on the window drags it. DragMove throws when the
            // button is no longer down, and that exception is swallowed.
            this.MouseLeftButtonDown += (o, e) =>
            {
                try
                {
                    this.DragMove();
                }
                catch
                {
                }
                
            };
        }

        private void YesButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Hide();
            Close();
        }
        
        private void NoButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Hide();
            Close();
        }
    }
}
