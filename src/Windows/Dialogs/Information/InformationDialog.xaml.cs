/*
 * Shows a single-button message. The button hides the window, runs the view model's OkCommand
 * built from the optional okCommand action, and then closes the window.
 */
using System;
using System.Windows;
using ReadyShipper.ViewModels.Dialogs.Information;

namespace ReadyShipper.Windows.Dialogs.Information
{
    /// <summary>
    ///     Interaction logic for InformationDialog.xaml
    /// </summary>
    public partial class InformationDialog : ChildWindow
    {
        public InformationDialog(string message, string title = "Information", string okMessage = "Ok", Action okCommand = null)
        {
            InitializeComponent();
            DataContext = new InformationDialogViewModel(message, title, okMessage, okCommand);
        }

        public InformationDialogViewModel VM => DataContext as InformationDialogViewModel;

        private void YesButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Hiding first takes the dialog off screen before the action runs.
            Hide();
            VM.OkCommand.Execute(null);
            Close();
        }
    }
}
