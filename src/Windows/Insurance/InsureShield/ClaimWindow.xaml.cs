/*
 * Dialog for filing a UPS InsureShield claim for one box. The constructor loads the box into the
 * ClaimViewModel that the XAML sets as DataContext. The create button validates, then awaits the
 * view model's claim creation while the window is locked. The view model does the validation
 * itself; this window only maps the issues it reports to the control that should scroll into view.
 */
using System;
using System.Windows;
using ReadyShipper.Diagnostic;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Insurance.InsureShield;
using ReadyShipper.Windows.Dialogs.Information;

namespace ReadyShipper.Windows.Insurance.InsureShield
{
    /// <summary>
    /// Interaction logic for ClaimWindow.xaml
    /// </summary>
    public partial class ClaimWindow : BaseWindow
    {
        public ClaimWindow(Model.Box box)
        {
            InitializeComponent();
            // ViewModel reads DataContext, so this call has to come after InitializeComponent.
            ViewModel.Load(box);
        }

        private ClaimViewModel ViewModel => ValidationHelper.CheckNotNull(
            DataContext as ClaimViewModel, null, nameof(ViewModel));

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void ButtonCreate_Click(object sender, RoutedEventArgs e)
        {
            if (!Validate())
            {
                return;
            }

            // Disabling the whole window blocks a second click while the request is pending, and
            // the finally block restores it even if the call throws.
            IsEnabled = false;
            TextCreating.Visibility = Visibility.Visible;

            try
            {
                var claim = await ViewModel.CreateUpsInsureShieldClaimAsync();
                if (claim)
                {
                    new InformationDialog("UPS Claim was created successfully.",
                            "Information", "Ok")
                        .ShowDialog();
                }

                // The window closes whether or not the claim was created; only a successful result
                // shows the confirmation.
                Close();
            }
            finally
            {
                IsEnabled = true;
                TextCreating.Visibility = Visibility.Hidden;
            }
        }

        private bool Validate()
        {
            if (ViewModel.Validate())
            {
                return true;
            }

            // Issues are checked in the order below, and only the first flagged control is brought
            // into view.
            if (ViewModel.Issues.LossDate)
            {
                LossDateControl.BringIntoView();
                return false;
            }

            if (ViewModel.Issues.Commodity)
            {
                CommodityControl.BringIntoView();
                return false;
            }

            if (ViewModel.Issues.MerchandiseDescription)
            {
                MerchandiseDescriptionControl.BringIntoView();
                return false;
            }

            if (ViewModel.Issues.MerchandiseAmount)
            {
                MerchandiseAmountControl.BringIntoView();
                return false;
            }

            if (ViewModel.Issues.Quantity)
            {
                QuantityControl.BringIntoView();
                return false;
            }

            // Validation failed but none of the checked flags is set, so nothing is scrolled and
            // the create is still refused.
            return false;
        }
    }
}
