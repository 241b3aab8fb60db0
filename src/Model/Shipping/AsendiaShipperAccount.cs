using System.Collections.Generic;
using System.Windows.Media.Imaging;
using com.nortetor.cordage.asendia;
using ReadyShipper.Constants;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Account model for Asendia: alias, login, account number and processing location of the
    /// engine account, written back in Save.
    /// </summary>
    public class AsendiaShipperAccount : NativeShipperAccount<AsendiaAccount, AsendiaShipModule>
    {
        /// <summary>
        /// A place where Asendia takes in and processes the shipments, by its code.
        /// </summary>
        public class ProcessLocationType
        {
            public string Name { get; }

            public ProcessLocationType(string name)
            {
                Name = name;
            }
        }

        /// <summary>
        /// The processing locations an account may use; the first one is the default.
        /// </summary>
        public static List<ProcessLocationType> ProcessLocationTypes { get; } = new List<ProcessLocationType>
        {
            new ProcessLocationType("BUF"),
            new ProcessLocationType("CVG"),
            new ProcessLocationType("JFK"),
            new ProcessLocationType("LAX"),
            new ProcessLocationType("MIA"),
            new ProcessLocationType("ORD"),
            new ProcessLocationType("PHL"),
            new ProcessLocationType("SFO"),
            new ProcessLocationType("SLC")
        };

        private string _accountNumber;
        private string _processingLocation;

        public override BitmapImage Logo => ImageProvider.GetImage(ImageKey.AsendiaLogo);

        public override ShipCompanyType Company => ShipCompanyType.Asendia;

        public string AccountNumber
        {
            get => _accountNumber;
            set => SetField(ref _accountNumber, value);
        }

        public string ProcessingLocation
        {
            get => _processingLocation;
            set => SetField(ref _processingLocation, value);
        }

        public AsendiaShipperAccount(AsendiaAccount account) : base(account)
        {
        }

        public static implicit operator AsendiaShipperAccount(AsendiaAccount account)
        {
            var acct = new AsendiaShipperAccount(account);
            acct.AccountAlias = account?.getName() ?? "Asendia";

            if (account != null)
            {
                acct.AccountId = account.getUsername();
                acct.Password = account.getPassword();
                acct.AccountNumber = account.getAccountNumber();
                acct.ProcessingLocation = account.getProcessingLocation();
            }

            return acct;
        }

        /// <summary>
        /// Writes every field back to the engine account; with no account this does nothing.
        /// </summary>
        public override void Save()
        {
            if (CordageAccount == null)
            {
                return;
            }

            CordageAccount.setName(AccountAlias);
            CordageAccount.setUsername(AccountId);
            CordageAccount.setPassword(Password);
            CordageAccount.setAccountNumber(AccountNumber);
            CordageAccount.setProcessingLocation(ProcessingLocation);
        }
    }
}
