using System;
using System.Linq;
using ReadyShipper.Constants;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Insurance;
using ReadyShipper.ViewModels.Settings.GenieShipping;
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
        /// The Genie Shipping page: every carrier offered for the ship-from country, with its ship
        /// types as services.
        /// </summary>
        public BulkObservableCollection<ShipperViewModel> GenieShippers { get; } = new BulkObservableCollection<ShipperViewModel>();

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

        /// <summary>
        /// Builds the carriers anew each time the page is shown, so a carrier that got its first
        /// account since shows it. The settings keep what is switched off: carrier names and
        /// "carrier/service" names.
        /// </summary>
        public void LoadGenieShippers()
        {
            var switchedOff = Settings7.Instance.GenieDisabledShippers;
            GenieShippers.ResetTo(Shippers.GetDefaultCompanies(DefaultShipFrom.Instance.GetCountry()).Values.Select(shipVia =>
            {
                var shipper = new ShipperViewModel(shipVia, !switchedOff.Contains(shipVia), Shippers.HasAnyAccounts(shipVia));
                shipper.Services.AddRange(ShipTypes.GetShipTypes(shipVia).Select(shipType =>
                    new ShipperServiceViewModel(shipType.DisplayName, shipper.IsAvailable && !switchedOff.Contains(shipVia + "/" + shipType.DisplayName))));
                return shipper;
            }).ToList());
        }

        public void Save()
        {
            ShipperAccounts.Save();
            Inbox.Save();
            // A carrier without accounts is shown switched off whatever is stored, so only the
            // switches of carriers with accounts are kept.
            if (GenieShippers.Any(shipper => shipper.IsDirty))
            {
                Settings7.Instance.GenieDisabledShippers = GenieShippers
                    .Where(shipper => shipper.HasAnyAccounts)
                    .SelectMany(shipper => shipper.Services
                        .Where(service => !service.IsAvailable)
                        .Select(service => shipper.ShipName + "/" + service.ServiceName)
                        .Concat(shipper.IsAvailable ? new string[0] : new[] { shipper.ShipName }))
                    .ToList();
            }
            Settings7.Instance.Save();
        }
    }
}
