using System;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Insurance;
using ReadyShipper.ViewModels.Settings.Packagings;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// The view model of the settings window: one view model per page. Save writes every page back
    /// and stores the settings file.
    /// </summary>
    public class SettingsViewModel : PropertyNotifier
    {
        public ShipperAccountsViewModel ShipperAccounts { get; } = new ShipperAccountsViewModel();

        public InboxViewModel Inbox { get; } = new InboxViewModel();

        public ShipFromDefinitionViewModel ShipFromDefinition { get; } = new ShipFromDefinitionViewModel();

        public LabelsAndFormsViewModel LabelsAndForms { get; }

        public ShippingProfilesViewModel ShippingProfiles { get; }

        public PackagingsViewModel Packagings { get; }

        public InsuranceViewModel Insurance { get; } = new InsuranceViewModel();

        /// <summary>
        /// Raised after a save that changed the inbox filter.
        /// </summary>
        public event Action InboxFolderFilterChanged;

        /// <summary>
        /// Raised when an account is added to or removed from the list.
        /// </summary>
        public event Action ShipperAccountsChanged;

        /// <summary>
        /// Label previews and packagings are those of the main window.
        /// </summary>
        public SettingsViewModel()
        {
            var mainViewModel = MainWindow.Instance.ViewModel;
            LabelsAndForms = new LabelsAndFormsViewModel(mainViewModel.PrintWorker);
            ShippingProfiles = new ShippingProfilesViewModel(mainViewModel.PrintWorker);
            Packagings = new PackagingsViewModel(mainViewModel.PackagingsController, mainViewModel.PackagingsFolder);

            Inbox.FolderFilterChanged += () => InboxFolderFilterChanged?.Invoke();
            ShipperAccounts.AllShipperAccounts.CollectionChanged += (s, e) => ShipperAccountsChanged?.Invoke();
        }

        public void Load()
        {
            ShipperAccounts.Load();
        }

        public void Save()
        {
            ShipperAccounts.Save();
            Inbox.Save();
            Settings7.Instance.Save();
        }
    }
}
