using System;
using System.Windows.Media.Imaging;
using com.nortetor.cordage.legacyupsonline;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Constants;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Account model for UPS: alias, account number and the invoice data of the engine account,
    /// written back in Save, and whether the account is authenticated with invoice data (AIA).
    /// </summary>
    public class UpsOnlineShipperAccount : NativeShipperAccount<UPSAccount, ShippingModule>
    {
        private bool _isAIA;
        private bool _autoEnabling;
        private string _invoice;
        private DateTime? _invoiceDate;
        private string _invoiceAmount;
        private string _controlId;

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

        /// <summary>
        /// The number, date and amount of a recent UPS invoice and its control id, which UPS
        /// checks to authenticate the account (AIA).
        /// </summary>
        public string Invoice
        {
            get => _invoice;
            set => SetField(ref _invoice, value);
        }

        public DateTime? InvoiceDate
        {
            get => _invoiceDate;
            set => SetField(ref _invoiceDate, value);
        }

        public string InvoiceAmount
        {
            get => _invoiceAmount;
            set => SetField(ref _invoiceAmount, value);
        }

        public string ControlId
        {
            get => _controlId;
            set => SetField(ref _controlId, value);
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
                acct.Invoice = account.getInvoice().safeToString();
                acct.InvoiceDate = account.getInvoiceDate().ToNativeNullableDateTime();
                acct.InvoiceAmount = account.getInvoiceAmount().safeToString();
                acct.ControlId = account.getControlId().safeToString();
            }

            return acct;
        }

        /// <summary>
        /// Writes alias, account number and invoice data back to the engine account; with no
        /// account this does nothing. An invoice amount that is not money throws.
        /// </summary>
        public override void Save()
        {
            if (CordageAccount == null)
            {
                return;
            }

            CordageAccount.setName(AccountAlias);
            CordageAccount.setAccountNumber(AccountId);
            CordageAccount.setInvoice(DBString.of(Invoice, true));
            CordageAccount.setInvoiceDate(new NativeDBDate(InvoiceDate).CordageValue);
            CordageAccount.setInvoiceAmount(DBMoney.of(InvoiceAmount));
            CordageAccount.setControlId(DBString.of(ControlId, true));
        }
    }
}
