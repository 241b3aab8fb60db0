/*
 * Creates an Amazon shipper account without a dialog. It asks the core ship service for the Amazon
 * module and wraps either the account that module already holds or a new empty one. The wrapper is
 * then added to the settings window's account list.
 */
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace ReadyShipper.UserControls.Settings.Shipping
{
    using com.nortetor.cordage.plugins;
    using com.nortetor.cordage.amazon;
    using Model.Shipping;

    /// <summary>
    /// Interaction logic for AmazonAccountControl.xaml
    /// </summary>
    public partial class AmazonAccountControl
    {
        public AmazonAccountControl()
        {
            InitializeComponent();
        }

        public static AmazonShipperAccount AddNewAccount()
        {
            var amazonShippingModule = App.ReadyShipperApplication.CoreShipService.getAmazonShipModule();
            // Returns null without adding anything when the module is unavailable, so callers must
            // check the result.
            if (amazonShippingModule == null)
            {
                return null;
            }

            var shippingAccount = amazonShippingModule.getAmazonAccount();
            // NoAmazonAccount means no account exists yet, so an empty one is created from the
            // module instead of wrapping it.
            var result = shippingAccount is NoAmazonAccount
                ? new AmazonShipperAccount((AmazonAccount) amazonShippingModule.createEmptyAccount())
                : new AmazonShipperAccount(shippingAccount);

            SettingsWindow.Instance.ViewModel.ShipperAccounts.Add(result);
            return result;
        }
    }
}
