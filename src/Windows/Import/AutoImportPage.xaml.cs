/*
 * Configures automatic import for the wizard: source and destination folders are chosen with a
 * folder picker, and the FTP login dialog can be opened with the current source path. Each folder
 * pick runs validation, which colours the matching label red on failure. The page subscribes to
 * its host window's Closing event. On close, it loads a fresh FTP login view model from saved
 * settings and points it at the current source. If that source is FTP and the off period is not
 * selected, login must succeed before settings are validated and applied. A failed login or failed
 * validation leaves settings unapplied.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using ReadyShipper.Enumerators;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.Dialogs.FtpLogin;
using ReadyShipper.Windows.Dialogs.Information;
using ReadyShipper.Windows.Main;
using ReadyShipper.Windows.MapWizard;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for AutoImportPage.xaml
    /// </summary>
    public partial class AutoImportPage: Page, IMapWizardPage, IMapWizardNavigation
    {
        public AutoImportViewModel ViewModel { get; private set; }

        public AutoImportPage(BaseWindow window)
        {
            InitializeComponent();
            // The same view model instance is both the binding context and the object the
            // code-behind reads, so both always see the same folder values.
            DataContext = ViewModel = new AutoImportViewModel(MainWindow.Instance.ViewModel) { };
            // The lambda drops the event arguments, so this handler never cancels the window
            // closing.
            window.Closing += (object sender, CancelEventArgs args) => Closing();
        }

        public virtual bool Navigating(Model.MapWizard.IMap map, byte page)
        {
            // Maps are reloaded on every arrival so the list reflects maps added or edited
            // elsewhere, and navigation is always allowed.
            ViewModel.ReloadMaps();
            return true;
        }

        public void Navigated()
        {

        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        private string SelectFolder()
        {
            var dialog = new CommonOpenFileDialog
            {
                IsFolderPicker = true,
                AllowNonFileSystemItems = true,
            };
            // A null return on cancel lets callers use ?? to keep their current value.
            if (dialog.ShowDialog() != CommonFileDialogResult.Ok) return null;
            return dialog.FileName;
        }

        public bool Validate()
        {
            // Both labels are reset first so an error that is now fixed stops showing red.
            FromText.Foreground = Brushes.Black;
            ToText.Foreground = Brushes.Black;
            HashSet<AutoImportViewModel.Target> targets = ViewModel.Validate();
            if (targets.Contains(AutoImportViewModel.Target.From)) FromText.Foreground = Brushes.Red;
            if (targets.Contains(AutoImportViewModel.Target.To)) ToText.Foreground = Brushes.Red;
            // The page is valid only when the view model reports no failing targets.
            return !targets.Any();
        }

        private void btnBrowseSourceFolderClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cancelling the picker keeps the previous folder, and validation then repaints the
            // labels for whatever value stands.
            ViewModel.SourceFolder = SelectFolder() ?? ViewModel.SourceFolder;
            Validate();
        }

        private void btnFtpLoginClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog's URL is seeded from the source folder, and the dialog result is not read
            // here.
            new FptLoginDialog() { ViewModel = { Url = ViewModel.SourceFolder }}.ShowDialog();
        }

        private void btnBrowseDestinationFolderClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ViewModel.DestinationFolder = SelectFolder() ?? ViewModel.DestinationFolder;
            Validate();
        }

        private void Closing()
        {
            // Stored credentials come from settings, but the URL is overridden with the folder
            // entered now, so login tests the current path.
            var viewModel = new FtpLoginViewModel();
            viewModel.InitFromSettings();
            viewModel.Url = ViewModel.SourceFolder;
            // Short-circuit order means a login is attempted only when the off period is not
            // selected and the URL is FTP.
            if (!ViewModel.IsOffPeriodSelected && viewModel.IsFtp && !viewModel.Login())
            {
                var dialog = new InformationDialog("Failed to login. Please check FTP credentials.", "FTP Login", "Ok", null);
                dialog.ShowDialog();
                // Returning here skips Apply, so nothing is saved, yet the window still closes.
                return;
            }
            if (!Validate()) return;
            ViewModel.Apply();
        }
    }
}
