using System.Windows.Media.Imaging;
using com.nortetor.cordage.dhl.de;
using ReadyShipper.Constants;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Account model for Deutsche Post DHL: alias, user, signature (password) and account number
    /// of the engine account, written back in Save.
    /// </summary>
    public class DhlDeShipperAccount : NativeShipperAccount<DhlDeAccount, DhlDeShipModule>
    {
        private string _accountNumber;

        public override BitmapImage Logo => ImageProvider.GetImage(ImageKey.DhlDeSmallLogo);

        public override ShipCompanyType Company => ShipCompanyType.DhlDe;

        public string AccountNumber
        {
            get => _accountNumber;
            set => SetField(ref _accountNumber, value);
        }

        public DhlDeShipperAccount(DhlDeAccount account) : base(account)
        {
        }

        public static implicit operator DhlDeShipperAccount(DhlDeAccount account)
        {
            var acct = new DhlDeShipperAccount(account);
            acct.AccountAlias = account?.getName() ?? "Deutsche Post DHL";

            if (account != null)
            {
                acct.AccountId = account.getUser();
                acct.Password = account.getSignature();
                acct.AccountNumber = account.getAccountNumber();
            }

            return acct;
        }

        /// <summary>
        /// Writes alias, login and account number back to the engine account; with no account
        /// this does nothing.
        /// </summary>
        public override void Save()
        {
            if (CordageAccount == null)
            {
                return;
            }

            CordageAccount.setName(AccountAlias);
            CordageAccount.setUser(AccountId);
            CordageAccount.setSignature(Password);
            CordageAccount.setAccountNumber(AccountNumber);
        }
    }
}
