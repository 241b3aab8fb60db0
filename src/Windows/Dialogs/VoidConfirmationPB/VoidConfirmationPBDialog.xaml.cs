/*
 * Asks for a yes-or-no confirmation and returns it in DialogResult. Command bindings connect the
 * window's own close, maximize and minimize buttons to the standard system commands.
 */
using System.Windows;
using System.Windows.Input;

namespace ReadyShipper.Windows.Dialogs.VoidConfirmationPB
{
    /// <summary>
    /// Interaction logic for VoidConfirmationPBDialog.xaml
    /// </summary>
    public partial class VoidConfirmationPBDialog : ChildWindow
    {
        public VoidConfirmationPBDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The system commands are always allowed.
        /// </summary>
        private void CommandBinding_CanExecute_1(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;

        private void CommandBinding_Executed_1(object sender, ExecutedRoutedEventArgs e) => SystemCommands.CloseWindow(this);

        private void CommandBinding_Executed_2(object sender, ExecutedRoutedEventArgs e) => SystemCommands.MaximizeWindow(this);

        private void CommandBinding_Executed_3(object sender, ExecutedRoutedEventArgs e) => SystemCommands.MinimizeWindow(this);

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog, and it
            // already closes the window.
            DialogResult = false;
            Close();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
} 
