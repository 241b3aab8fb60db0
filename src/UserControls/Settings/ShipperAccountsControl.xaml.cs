/*
 * Code-behind for several WPF settings panels: the shipper account list, the Visible carrier
 * account panel, shipping profiles, general settings, and labels and forms. Each panel gets its
 * view model by casting DataContext and passing the result through CheckNotNull, so a panel's
 * DataContext must be set before its handlers run. The handlers enable or disable buttons from the
 * current selection and hand add, remove and activate requests to the view model. Changes to label
 * inputs call the view model's Refresh to rebuild the preview. Adding a carrier account goes
 * through a static AddNewAccount method on each carrier's panel.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Shipping;
using ReadyShipper.UserControls.Settings.Shipping;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Settings;
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Forms = System.Windows.Forms;
namespace ReadyShipper.UserControls.Settings
{
    public partial class ShipperAccountsControl : DockPanel
    {
        /// <summary>
        /// Evaluated on every access, so it always reflects the current DataContext rather than a
        /// cached instance.
        /// </summary>
        private ShipperAccountsViewModel ViewModel =>
            (DataContext as ShipperAccountsViewModel).CheckNotNull();

        public ShipperAccountsControl()
            => InitializeComponent();

        private void MoreButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Enabling the menu and setting its target and placement before IsOpen makes it open
            // directly below the button on a normal click.
            MoreButton.ContextMenu.CheckNotNull().IsEnabled = true;
            MoreButton.ContextMenu.PlacementTarget = MoreButton;
            MoreButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            MoreButton.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// A click on an item that is already selected raises no SelectionChanged, so the
        /// button-state logic is run here directly. The arguments are placeholders that the called
        /// method never reads.
        /// </summary>
        private void ListBoxItemMouseDown_OnHandler(object sender, MouseButtonEventArgs e)
            => _list_OnSelectionChanged(e, null);

        private void _list_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeleteButton.IsEnabled = ViewModel.IsShipperAccountSelected;
            // The && short-circuit keeps SelectedShipperAccount from being read when nothing is
            // selected. Activate stays disabled when the selected account is already active.
            ActivateButton.IsEnabled = ViewModel.IsShipperAccountSelected && !ViewModel.SelectedShipperAccount.IsActive;
        }

        /// <summary>
        /// Sends a company type to that carrier's own add flow. For USPS and Amazon an existing
        /// account is reused when the view model has one, and the resulting account becomes the
        /// selection. Unknown types only clear the selection.
        /// </summary>
        public void AddNewShipperAccount(ShipCompanyType company)
        {
            switch (company)
            {
                case ShipCompanyType.Endicia:
                    EndiciaAccountControl.AddNewEndiciaAccount();
                    break;

                case ShipCompanyType.Ups:
                    UPSAccountControl.AddNewAccount();
                    break;

                case ShipCompanyType.FedEx:
                    FedexAccountControl.AddNewAccount();
                    break;

                case ShipCompanyType.EasyPost:
                    EasyPostAccountControl.AddNewAccount();
                    break;

                case ShipCompanyType.Stamps:
                    StampsAccountControl.AddNewAccount();
                    break;

                case ShipCompanyType.Usps:
                    // The ?? operator means AddNewAccount runs only when GetUspsAccount returns
                    // null. Either way, the account that results is selected.
                    var uspsAccount = ViewModel.GetUspsAccount() ?? UspsAccountControl.AddNewAccount();
                    ViewModel.SelectedShipperAccount = uspsAccount;
                    break;

                case ShipCompanyType.PitneyBowes:
                    PitneyBowesAccountControl.AddNewAccount();
                    break;

                case ShipCompanyType.Visible:
                    VisibleAccountControl.AddNewAccount();
                    break;

                case ShipCompanyType.Asendia:
                    AsendiaAccountControl.AddNewAccount();
                    break;

                case ShipCompanyType.Amazon:
                    ViewModel.SelectedShipperAccount = ViewModel.GetAmazonAccount() ?? AmazonAccountControl.AddNewAccount();
                    break;

                case ShipCompanyType.DhlDe:
                    DhlDeAccountControl.AddNewAccount();
                    break;

                default:
                    ViewModel.SelectedShipperAccount = null;
                    break;
            }
        }

        /// <summary>
        /// Clearing the selection is the only effect here. Accounts are actually created in
        /// AddNewShipperAccount, reached through _shipCompaniesControl_CompanySelected.
        /// </summary>
        private void _addAccountButton_Click(object sender, RoutedEventArgs e)
            => ViewModel.SelectedShipperAccount = null;

        private void _shipCompaniesControl_CompanySelected(ShipCompany company)
            => AddNewShipperAccount(company.Company);

        private void _removeAccountButton_Click(object sender, RoutedEventArgs e)
        {
            // The guard prevents a prompt when nothing is selected. The account is captured before
            // the prompt, so the alias shown is the one that gets removed.
            if (ViewModel.IsShipperAccountSelected)
            {
                var account = ViewModel.SelectedShipperAccount;
                if (UIDiagnostic.Ask($"Do you want to remove the '{account.AccountAlias}' account?", "Confirmation"))
                {
                    ViewModel.Remove(account);
                }
            }
        }

        private void _activateAccountButton_Click(object sender, RoutedEventArgs e)
        {
            // There is no selection check here. The handler relies on ActivateButton being enabled
            // only when an account that is not yet active is selected.
            ViewModel.SetActiveAccount(ViewModel.SelectedShipperAccount);
        }

        private void _miListboxItem_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves three context-menu items, told apart by comparing the sender
            // reference.
            if (sender == _miAddNew)
            {
                _addAccountButton_Click(sender, e);
            }
            else if (sender == _miRemove)
            {
                _removeAccountButton_Click(sender, e);
            }
            else if (sender == _miSetAsActive)
            {
                // This path checks the selection itself, because _list_OnSelectionChanged updates
                // only the buttons, not these menu items.
                if (ViewModel.IsShipperAccountSelected)
                {
                    ViewModel.SetActiveAccount(ViewModel.SelectedShipperAccount);
                }
            }
        }

        /// <summary>
        /// Looks up the account for a shipping method. When GetAccount returns null, the current
        /// list selection is left unchanged.
        /// </summary>
        public void SelectAccount(ShipVia? shipVia)
        {
            var account = ViewModel.GetAccount(shipVia);
            if (account != null)
            {
                _shipperAccountsListBox.SelectedItem = account;
            }
        }
    }
    public partial class VisibleAccountControl : DockPanel
    {
        private ShipperAccountsViewModel ViewModel =>
            (DataContext as ShipperAccountsViewModel).CheckNotNull();

        public VisibleAccountControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the view model from the clicked button's DataContext instead of the ViewModel
        /// property. With null-conditional access, a missing button or a different DataContext type
        /// makes the click do nothing.
        /// </summary>
        private void _buttonRefreshBalance_Click(object sender, RoutedEventArgs e)
        {
            ((sender as Button)?.DataContext as ShipperAccountsViewModel)?.VisibleAccount.ResetBalance();
        }

        private void _buttonMyVisibleLogin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the web page through the shell. Any failure is shown through
                // UIDiagnostic.Error instead of escaping the handler.
                System.Diagnostics.Process.Start("https://portal.packagehub.com");
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
        }

        private void _addAccountButton_Click(object sender, RoutedEventArgs e)
        {
            AddNewAccount();
        }

        /// <summary>
        /// Static, so ShipperAccountsControl can start it without an instance. ShowDialog blocks
        /// until the dialog closes. Each OnAccountAdded raised before then adds the account to the
        /// settings window's ShipperAccounts collection.
        /// </summary>
        public static void AddNewAccount()
        {
            var newAccountWindowDialog = new ReadyShipper.Windows.Settings.NewAccount.VisibleNewAccountWindow();
            newAccountWindowDialog.OnAccountAdded += (newAccount) =>
            {
                // The add is marshalled onto the dialog's dispatcher so the collection changes on
                // the UI thread. The cast throws InvalidCastException if the event carries an
                // account of another type.
                newAccountWindowDialog.Dispatcher.Invoke(() =>
                    ReadyShipper.Windows.Settings.SettingsWindow.Instance.ViewModel.ShipperAccounts.Add(
                        (Model.Shipping.VisibleShipperAccount)newAccount));
            };
            newAccountWindowDialog.ShowDialog();
        }

        private void TestModeCheckBox_OnClick(object sender, RoutedEventArgs e)
        {
            CheckTestApiKeyAndSecretState();
        }

        /// <summary>
        /// Test mode is allowed only when both the test key and the test secret are non-empty.
        /// Because this runs on every click, a click that unchecks the box with missing credentials
        /// also shows the warning.
        /// </summary>
        private void CheckTestApiKeyAndSecretState()
        {
            if (!string.IsNullOrEmpty(ViewModel.VisibleAccount.TestApiKey) &&
                !string.IsNullOrEmpty(ViewModel.VisibleAccount.TestApiSecret))
                return;
            TestModeCheckBox.IsChecked = false;
            UIDiagnostic.Warning("Test API Key and Test API Secret are required.");
        }
    }
    public partial class ShippingProfilesControl : UserControl
    {
        public ShippingProfilesViewModel ViewModel =>
            (DataContext as ShippingProfilesViewModel).CheckNotNull();

        public ShippingProfilesControl()
        {
            InitializeComponent();
            // Deferred to the dispatcher because DataContext may still be unset inside the
            // constructor. When it runs, the first profile is selected if the list is not empty.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ViewModel.ShippingProfiles.Count > 0)
                {
                    ViewModel.SelectedProfile = ViewModel.ShippingProfiles[0];
                }
            }));
        }
        private void MoreButton_OnClick(object sender, RoutedEventArgs e)
        {
            MoreButton.ContextMenu.IsEnabled = true;
            MoreButton.ContextMenu.PlacementTarget = MoreButton;
            MoreButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            MoreButton.ContextMenu.IsOpen = true;
        }

        private void AddButton_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.AddNewProfile();
            // Assumes AddNewProfile appends the new profile. Selecting the last index then selects
            // the new one. After a successful add, Count is at least 1, so the index is never
            // negative.
            this._profilesList.SelectedIndex = this._profilesList.Items.Count - 1;
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The selection is reset to the first profile only when the view model reports a
            // removal.
            if (ViewModel.RemoveSelected())
            {
                this._profilesList.SelectedIndex = 0;
            }
        }

        private void ListBoxItemMouseDown_OnHandler(object sender, MouseButtonEventArgs e)
            => _profilesList_OnSelectionChanged(e, null);

        /// <summary>
        /// Delete is disabled when nothing is selected or when the selection is the
        /// DefaultShippingProfile, which therefore can never be deleted from here.
        /// </summary>
        private void _profilesList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
            => DeleteButton.IsEnabled = _profilesList.SelectedItem != null &&
                                        !(_profilesList.SelectedItem is Model.DefaultShippingProfile);

        /// <summary>
        /// Guarantees at least one profile by running the Add handler with null arguments, which it
        /// does not read. It then passes activation on to the details panel.
        /// </summary>
        public void Activated()
        {
            if (ViewModel.ShippingProfiles.Count == 0)
            {
                AddButton_OnClick(null, null);
            }
            _detailsPanel.Activated();
        }
    }
    public partial class GeneralControl : DockPanel
    {
        #region Construction and Destruction

        public GeneralControl()
        {
            InitializeComponent();
        }

        #endregion Construction and Destruction

        private void _productDecimalPlacesCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the number of product decimal places notifies the inspector's static
            // product view model so it can pick up the new configuration.
            ViewModels.Inspector.InspectorViewModel.Products.ConfigurationChanged();
        }
    }

    public partial class LabelsAndFormsControl : DockPanel
    {
        /// <summary>
        /// ShowMainHeader defaults to true unless XAML or code sets it.
        /// </summary>
        public static readonly DependencyProperty
            ShowMainHeaderProperty = DependencyProperty.Register("ShowMainHeader", typeof(bool),
                typeof(LabelsAndFormsControl), new PropertyMetadata(true));

        public ViewModels.Settings.LabelsAndFormsViewModel ViewModel =>
            (DataContext as ViewModels.Settings.LabelsAndFormsViewModel).CheckNotNull();

        public bool ShowMainHeader
        {
            get => (bool)GetValue(ShowMainHeaderProperty);
            set => SetValue(ShowMainHeaderProperty, value);
        }

        /// <summary>
        /// Seconds of quiet after the last key press or mouse press on Terms before the preview is
        /// refreshed.
        /// </summary>
        private const int TypingDebounceSeconds = 3;
        public LabelsAndFormsControl()
        {
            InitializeComponent();
            IsVisibleChanged += LabelsAndFormsControl_IsVisibleChanged;
            // Three triggers refresh the preview: losing focus, and the throttled KeyDown and
            // PreviewMouseDown streams. RefreshPreviewOnTermsChange skips the work when the text
            // has not changed.
            Terms.LostFocus += (sender, args) =>
            {
                RefreshPreviewOnTermsChange();
            };
            // Throttle emits only after 3 seconds without another event. Keys pressed at 0, 1 and
            // 2 seconds give one refresh at about 5 seconds. It emits on a timer thread, which is
            // why Dispatcher.Invoke is needed.
            Observable.FromEventPattern<EventArgs>(Terms, "KeyDown").Throttle(TimeSpan.FromSeconds(TypingDebounceSeconds)).Subscribe(x =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    RefreshPreviewOnTermsChange();
                });
            });
            Observable.FromEventPattern<EventArgs>(Terms, "PreviewMouseDown").Throttle(TimeSpan.FromSeconds(TypingDebounceSeconds)).Subscribe(x =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    RefreshPreviewOnTermsChange();
                });
            });
            // The logo is loaded on Loaded rather than in the constructor because it needs the
            // view model from DataContext.
            Loaded += (sender, args) =>
            {
                updateLogo(ViewModel.LogoPath);
            };

        }
        private string prevTerms = "";
        private void RefreshPreviewOnTermsChange()
        {
            var terms = Terms.Text;

            // Comparing with the last text sent stops repeated triggers, such as focus loss right
            // after a throttled refresh, from rebuilding an unchanged preview.
            if (prevTerms.Equals(terms))
            {
                return;
            }
            prevTerms = terms;
            ViewModel.Terms = terms;
            ViewModel.Refresh();
        }

        private void LabelsAndFormsControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the panel becomes visible, a preview is generated only if none exists yet.
            if ((bool)e.NewValue && ViewModel.PreviewImage == null)
            {
                ViewModel.Refresh();
            }
        }

        private void btnBrowseLogo_Click(object sender, RoutedEventArgs e)
        {
            var logoFileDialog = new Forms.OpenFileDialog
            {
                Title = "Select a logo",
                Filter =
                    "All supported graphics|*.jpg;*.jpeg;*.png;*.bmp|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphic (*.png)|*.png|Bitmap (*.bmp)|*.bmp"
            };
            if (logoFileDialog.ShowDialog() == Forms.DialogResult.OK)
            {
                updateLogo(logoFileDialog.FileName);
            }
        }

        private void btnNoLogo_Click(object sender, RoutedEventArgs e)
        {
            updateLogo(null);
        }

        /// <summary>
        /// Shows the image when the path names an existing file and clears it otherwise. The path
        /// is written back and the preview refreshed only when it differs from the view model. The
        /// Loaded call therefore never triggers a refresh. A path to a missing file is still
        /// stored.
        /// </summary>
        private void updateLogo(string LogoPath)
        {
            if (string.IsNullOrEmpty(LogoPath) || !System.IO.File.Exists(LogoPath))
            {
                LogoImage.Source = null;
            }
            else
            {
                // new Uri needs an absolute path, and a relative one throws UriFormatException.
                // Paths from the file dialog are absolute.
                LogoImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(LogoPath));
            }

            if (!Equals(ViewModel.LogoPath, LogoPath))
            {
                ViewModel.LogoPath = LogoPath;
                ViewModel.Refresh();
            }
        }
        private string prevBarcode = "";
        private void BarcodeCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast requires the combo's items to be strings.
            var barcode = (string)BarcodeCombo.SelectedItem;
            if (prevBarcode.Equals(barcode))
            {
                return;
            }
            ViewModel.CurrentBarcode = barcode;
            ViewModel.Refresh();
        }

        /// <summary>
        /// Lets outside callers rebuild the preview without reaching into the view model.
        /// </summary>
        public void Refresh()
        {
            ViewModel.Refresh();
        }

        private void _buttonAllInOne_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Like the Visible login link, shell failures are reported through
                // UIDiagnostic.Error rather than thrown.
                System.Diagnostics.Process.Start("https://www.shipping-vendor.example/shipping-labels");
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
        }
    }
}
