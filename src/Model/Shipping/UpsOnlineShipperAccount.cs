using System.Windows.Media.Imaging;
using com.nortetor.cordage.legacyupsonline;
using com.nortetor.cordage.plugins;
using ReadyShipper.Constants;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Account model for UPS: alias and account number of the engine account, written back in
    /// Save, and whether the account is authenticated with invoice data (AIA).
    /// </summary>
    public class UpsOnlineShipperAccount : NativeShipperAccount<UPSAccount, ShippingModule>
    {
        private bool _isAIA;
        private bool _autoEnabling;

        public override BitmapImage Logo => ImageProvider.GetImage(ImageKey.UpsLogo);

        public override ShipCompanyType Company => ShipCompanyType.Ups;

        /// <summary>
        /// The engine hands out the UPS module only through the core ship service, not by type.
        /// </summary>
        protected override ShippingModule ShipModule => App.ReadyShipperApplication.CoreShipService.getUpsOnlineShipModule();

        /// <summary>
        /// True once UPS has accepted the account's invoice data.
        /// </summary>
        public bool IsAIA
        {
            get => _isAIA;
            set => SetField(ref _isAIA, value);
        }

        /// <summary>
        /// Copied from the AIA control showing this account: whether checking its box starts the
        /// invoice authentication.
        /// </summary>
        public bool AutoEnabling
        {
            get => _autoEnabling;
            set => SetField(ref _autoEnabling, value);
        }

        public UpsOnlineShipperAccount(UPSAccount account) : base(account)
        {
        }

        public static implicit operator UpsOnlineShipperAccount(UPSAccount account)
        {
            var acct = new UpsOnlineShipperAccount(account);
            acct.AccountAlias = account?.getName() ?? "UPS";

            if (account != null)
            {
                acct.AccountId = account.getAccountNumber();
                acct.IsAIA = account.isAuthenticated();
            }

            return acct;
        }

        /// <summary>
        /// Writes alias and account number back to the engine account; with no account this does
        /// nothing.
        /// </summary>
        public override void Save()
        {
            if (CordageAccount == null)
            {
                return;
            }

            CordageAccount.setName(AccountAlias);
            CordageAccount.setAccountNumber(AccountId);
        }
    }
}
