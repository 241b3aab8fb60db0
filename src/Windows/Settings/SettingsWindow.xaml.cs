/*
 * Hosts the tabbed settings editor as one shared instance. Its view model is loaded once in the
 * constructor and saved on every tab switch and on close. Closing is always cancelled and the
 * window is hidden instead, so the ShowDialogAndGoTo helpers reuse the same instance after
 * selecting a tab or storing a pending shipping company. The pending company is consumed on the
 * next activation, which either opens that company's default shipper account or starts a new one.
 * Ship-from fields named by a caller are marked as issues and focused, and the marks are cleared
 * when the watched element is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Shipping;
using ReadyShipper.UserControls.Settings;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels;
using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.Windows.Settings
{
    public partial class SettingsWindow
    {
        private bool _panelExpanded = true;
        /// <summary>
        /// Created on the first read of Instance and then reused, since closing only hides the
        /// window.
        /// </summary>
        private static SettingsWindow _instance;
        /// <summary>
        /// Company requested by ShowDialogAndGoTo(ShipCompanyType). It is read and reset on the
        /// next Activated event.
        /// </summary>
        private ShipCompanyType? _companyToShowOnStart;

        public static SettingsWindow Instance => _instance ?? (_instance = new SettingsWindow());

        public SettingsViewModel ViewModel => (DataContext as SettingsViewModel).CheckNotNull(null, nameof(ViewModel));

        public SettingsWindow()
        {
            InitializeComponent();
            ViewModel.Load();

            // The null-conditional calls skip the refresh when no OwnerWindow is set.
            ViewModel.InboxFolderFilterChanged += () => { OwnerWindow?.ViewModel.FoldersController.Inbox.ReloadFilter(); };
            ViewModel.ShipperAccountsChanged += () => { OwnerWindow?.InspectorViewModel.ShippingDetails.RefreshShipViaList(); };
        }

        private void SettingsWindow_Activated(object sender, System.EventArgs e)
        {
            _profilesControl.Activated();
            if (_companyToShowOnStart.HasValue)
            {
                var company = _companyToShowOnStart.Value;
                // Cleared before use so that later activations, such as focus returning from
                // another window, do not reopen the company screen.
                _companyToShowOnStart = null;
                var account = ViewModel.ShipperAccounts.GetDefaultShipperAccount(company);
                // When the company has no default account, the add-account flow opens instead of a
                // company screen.
                if (account == null)
                {
                    _shipperAccountsControl.AddNewShipperAccount(company);
                    return;
                }
                ViewModel.ShipperAccounts.ShowCompanyScreen(account);
            }
        }

        private void SettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // If a helper preselected one of these tabs, that selection is kept. Otherwise the
            // shipper accounts tab opens by default.
            if (_shipFromTab.IsSelected || _insurance.IsSelected || _packaging.IsSelected || _orderViews.IsSelected || _genieShipping.IsSelected)
            {
                return;
            }

            ActivateShipperAccountsTab();
            _settingsTab.Focus();
        }


        private void SettingsWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Save runs before Hide. If Save throws, the window stays visible and the error is
                // shown, and the close is still cancelled.
                ViewModel.Save();
                Hide();

                MainWindow.Instance.InspectorViewModel.SelectedBoxDetails?.OnPropertyChanged(null);
                MainWindow.Instance.InspectorViewModel.RequestGenieRefreshing();
            }
            catch (System.Exception ex)
            {
                UIDiagnostic.Error(ex,
                    string.Format("Unable to save settings.\r\nReason is {0}", ex.Message));
            }

            // Always cancelled so the shared instance is never closed, because a closed WPF window
            // cannot be shown again.
            e.Cancel = true;
        }


        public void ShowDialogAndGoTo(AddressType type, string missingField)
        {
            // Only ship-from addresses support jumping to a field. Other types just open the
            // dialog on its current tab.
            if (type != AddressType.ShipFrom)
            {
                ShowDialog();
                return;
            }

            void RedirectHandler(object o, RoutedEventArgs eventArgs)
            {
                FindControlByName(missingField)?.Focus();
            }

            // Loaded fires while ShowDialog runs, after the visual tree exists, so the handler can
            // focus the named field. It is removed once ShowDialog returns so a later showing does
            // not run it again.
            Loaded += RedirectHandler;
            try
            {
                ActivateShipFromTab(missingField);
                // If the window is already visible it is not shown again, but the tab switch and
                // the issue mark still apply.
                if (Visibility != Visibility.Visible)
                    ShowDialog();
            }
            finally
            {
                Loaded -= RedirectHandler;
            }
        }

        public void ShowDialogAndGoTo(ShipCompanyType company)
        {
            _companyToShowOnStart = company;
            ShowDialog();
        }

        private FrameworkElement FindControlByName(string name)
        {
            // A null name is looked up as an empty string. An unknown name returns null, so the
            // caller skips the focus.
            if (!ShipFromControl.FieldToMetadataMap.ContainsKey(name ?? string.Empty))
                return null;

            return this.FindVisualChild<FrameworkElement>(ShipFromControl.FieldToMetadataMap[name].ControlName);
        }

        public void ActivateInboxTab()
        {
            _inboxTab.IsSelected = true;
        }

        public void ActivateGeneralTab()
        {
            _generalTab.IsSelected = true;
        }

        public void ActivateShipperAccountsTab()
        {
            ActivateShipperAccountsTab(null);
        }

        public void ActivateShipperAccountsTab(ShipVia? shipVia)
        {
            _shipperAccountsTab.IsSelected = true;
            _shipperAccountsControl.SelectAccount(shipVia);
        }

        public void ActivateShipFromTab(string missedField)
        {
            _shipFromTab.IsSelected = true;

            if (!ShipFromControl.FieldToMetadataMap.ContainsKey(missedField ?? string.Empty))
                return;

            // Records the field's mapped issue type on the selected ship-from. A null or unknown
            // field only selects the tab.
            ViewModel.ShipFromDefinition.SelectedShipFrom.AddIssue(ShipFromControl.FieldToMetadataMap[missedField].IssueType);
        }

        public void ActivateLabelsAndFormsTab()
        {
            _labelsAndFormsTab.IsSelected = true;
        }

        public void ShowDialogAndGoToPackaging()
        {
            _packaging.IsSelected = true;
            ShowDialog();
        }

        public void ShowDialogAndGoToInsurance()
        {
            _insurance.IsSelected = true;
            ShowDialog();
        }

        public void ShowDialogAndGoToOrderViews()
        {
            _orderViews.IsSelected = true;
            ShowDialog();
        }

        public void ShowDialogAndGoToGenieShipping()
        {
            _genieShipping.IsSelected = true;
            ShowDialog();
        }

        /// <summary>
        /// Every tab switch saves the settings, then builds the Genie Shipping page when it is the
        /// one shown. A failure is reported, and the selection still changes.
        /// </summary>
        private void _settingsTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The null checks skip tab fields that are not assigned yet.
                if (_profileTab != null && _profileTab.IsSelected)
                    _profilesControl.Activated();

                ViewModel.Save();

                if (_genieShipping != null && _genieShipping.IsSelected)
                    ViewModel.LoadGenieShippers();
            }
            catch (System.Exception ex)
            {
                UIDiagnostic.Error(string.Format("Unable to save settings.\r\nReason is {0}", ex.Message));
            }
        }

        private void ButtonExpand_OnClick(object sender, RoutedEventArgs e)
        {
            _panelExpanded = !_panelExpanded;
            // Switches the first column between 180 units wide (expanded) and 46 units wide
            // (collapsed).
            firstColumn.Width = new System.Windows.GridLength(_panelExpanded ? 180 : 46);
        }

        private void UIElement_OnIsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Issues are cleared only when the element is hidden, so a field marked by
            // ShowDialogAndGoTo before the window opens keeps its mark when the page shows.
            if (e.OldValue != e.NewValue && !(bool) e.NewValue)
            {
                ViewModel.ShipFromDefinition.SelectedShipFrom.CleanIssues();
            }
        }
    }
}
