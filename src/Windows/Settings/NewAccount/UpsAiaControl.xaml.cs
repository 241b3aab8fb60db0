/*
 * Lets the user turn on invoice-based authentication for the UPS account bound as DataContext, and
 * keeps that account's AutoEnabling flag in step with this control's AutoEnabling property. When
 * the enabling box is checked and AutoEnabling is on, Enable saves the account and sends its
 * invoice number, date, amount and control id to the registration service on a pool thread. It
 * stores whether the service authenticated the account in IsAIA. Failure texts go to LErrorBlock,
 * and unchecking the box only saves the account.
 */
using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils;
using System;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Windows.Settings.NewAccount
{
    public partial class UpsAiaControl : UserControl
    {
        #region Public Properties  

        public bool AutoEnabling
        {
            get { return (bool)this.GetValue(AutoEnablingProperty); }
            set { this.SetValue(AutoEnablingProperty, value); }
        }

        /// <summary>
        /// Changes are copied onto the bound account by the callback below, and DataContextChanged
        /// copies the current value onto a newly bound account, so the two agree whichever one is
        /// set last.
        /// </summary>
        public static readonly DependencyProperty AutoEnablingProperty =
            DependencyProperty.Register(nameof(AutoEnabling), typeof(bool), typeof(UpsAiaControl), new PropertyMetadata(default(bool), _autoEnablingPropertyChanged));

        private static void _autoEnablingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpsOnlineShipperAccount upsAaccount = ((UpsAiaControl)d).UpsAccount;
            if (upsAaccount != null)
            {
                upsAaccount.AutoEnabling = (bool)e.NewValue;
            }
        }

        #endregion Public Properties

        #region Private Properties

        public UpsOnlineShipperAccount UpsAccount
        {
            get { return DataContext as UpsOnlineShipperAccount; }
        }

        #endregion Private Properties

        public UpsAiaControl()
        {
            InitializeComponent();
            DataContextChanged += UpsAiaControl_DataContextChanged;
        }

        private void UpsAiaControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext of any other type is ignored here, and UpsAccount then returns null.
            if (e.NewValue is UpsOnlineShipperAccount)
            {
                ((UpsOnlineShipperAccount)e.NewValue).AutoEnabling = AutoEnabling;
            }
        }

        private void ChbIsAiaCheck_Click(object sender, RoutedEventArgs e)
        {
            StpAiaPanel.Visibility = ChbIsAiaCheck.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void _contactSupportHyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.Uri.ToString());
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
        }

        private async void _checkboxEnabling_Checked(object sender, RoutedEventArgs e)
        {
            // With AutoEnabling off, checking the box changes only the binding and nothing is sent
            // to the service.
            if (!AutoEnabling)
                return;

            UIElement ele = sender as UIElement;
            // The checkbox is disabled during the await so it cannot start a second registration,
            // and the finally re-enables it even if Enable throws.
            if (ele != null)
                ele.IsEnabled = false;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                await Enable();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                if (ele != null)
                    ele.IsEnabled = true;
            }
        }

        private async System.Threading.Tasks.Task Enable()
        {
            // The account is captured once so a DataContext change during the await cannot
            // redirect the result to a different account.
            UpsOnlineShipperAccount localUpsAccount = UpsAccount;
            if (localUpsAccount == null)
                return;

            bool newValue;
            try
            {
                LErrorBlock.Content = "";

                // Saving comes before reading CordageAccount; if none is available the method
                // returns without contacting the service.
                localUpsAccount.Save();
                var acc = localUpsAccount.CordageAccount;
                if (acc == null) { return; }

                newValue = await System.Threading.Tasks.Task.Run(() =>
                    {
                        global::com.nortetor.cordage.legacyupsonline.ws.registration.RegistrationService.RegisterResult result = acc.updateAccountWithInvoiceData(new global::com.nortetor.cordage.legacyupsonline.UPSAccount.InvoiceData(
                             CordageExtensions.safeToString((DBType)acc.getInvoice()),
                                CordageExtensions.safeToString((DBType)acc.getInvoiceDate()),
                                CordageExtensions.safeToString((DBType)acc.getInvoiceAmount()),
                                CordageExtensions.safeToString((DBType)acc.getControlId())));
                        // Counts as success only for a non-null result whose authenticated flag is
                        // set; a null result is treated as failure.
                        return result != null && result.authenticated;
                    });

                // This runs after the await returns to the calling context, so the label and
                // account can be updated directly.
                localUpsAccount.IsAIA = newValue;
                if (newValue)
                {
                    acc.setAuthenticated(true);
                }
                else
                {
                    LErrorBlock.Content = "Failed to authenticate account. Check correctness of entered data.";
                }
            }
            catch (Exception ex)
            {
                ex.Log();

                LErrorBlock.Content = "Exception occurs during authentication. Check correctness of entered data.";
                // An exception clears IsAIA, the same as a failed authentication, but with its own
                // message.
                localUpsAccount.IsAIA = false;
            }
        }

        private void _checkBoxEnabling_Unchecked(object sender, RoutedEventArgs e)
        {
            // No service call on uncheck; the bound account, if any, is just saved.
            UpsAccount?.Save();
        }
    }
}
