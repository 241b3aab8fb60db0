/*
 * Lets the user pick a cloud-stored settings file and restore it. The restore handler prepares the
 * restore with the current session token, applies the file, closes the dialog with a true result
 * and notifies bound settings. The Restore button is enabled only while a file is selected. A
 * failure during restore is logged, and the window stays open.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using com.nortetor.cordage.readycloud;

using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows.Dialogs.Information;

namespace ReadyShipper.Windows.Settings
{
    /// <summary>
    /// Логика взаимодействия для RestoreSettingsWindow.xaml
    /// </summary>
    public partial class RestoreSettingsWindow
    {
        private RestoreSettingsViewModel ViewModel =>
            (DataContext as RestoreSettingsViewModel).CheckNotNull(null, nameof(ViewModel));

        public RestoreSettingsWindow()
        {
            InitializeComponent();
        }

        private void _restoreButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ViewModel.SelectedFile == null)
                    return;

                // The file is prepared with the current session token, then restored from the same
                // wrapped file.
                CloudFileService.prepareForRestore(ReadyCloud.Session.CurrentSession.Token, ViewModel.SelectedFile.WrappedValue);
                CloudFileService.restoreSettings(ViewModel.SelectedFile.WrappedValue);

                DialogResult = true;
                // Raising PropertyChanged with null tells listeners that any property of the
                // settings instance may have changed, so bound views reread the restored values.
                Cordage.Settings.Settings7.Instance.OnPropertyChanged(null);

                new InformationDialog("Settings restored successfully.", "Information").ShowDialog();
            }
            catch (Exception exception)
            {
                exception.Log("Unable to restore settings.");
            }
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void List_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The button follows the view model's selection, so the click handler's null check
            // only covers a click with nothing selected.
            RestoreButton.IsEnabled = ViewModel.SelectedFile != null;
        }
    }
}
