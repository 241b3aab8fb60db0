// Stand-in for the shipping engine (com.nortetor.*): a UPS account, with the invoice data UPS asks for to register it.
using com.nortetor.cordage.legacyupsonline.ws.registration;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.legacyupsonline
{
    public class UPSAccount : Account
    {
        private DBString _invoice = DBString.UNSET;
        private DBDate _invoiceDate = DBDate.UNSET;
        private DBMoney _invoiceAmount = DBMoney.UNSET;
        private DBString _controlId = DBString.UNSET;
        private bool _authenticated;
        private string _name;
        private string _accountNumber;
        private readonly string _internalId = System.Guid.NewGuid().ToString("N");

        public string getInternalId() => _internalId;

        public string getName() => _name;
        public void setName(string value) => _name = value;

        public string getAccountNumber() => _accountNumber;
        public void setAccountNumber(string value) => _accountNumber = value;

        public DBString getInvoice() => _invoice;
        public void setInvoice(DBString value) => _invoice = value ?? DBString.UNSET;

        public DBDate getInvoiceDate() => _invoiceDate;
        public void setInvoiceDate(DBDate value) => _invoiceDate = value ?? DBDate.UNSET;

        public DBMoney getInvoiceAmount() => _invoiceAmount;
        public void setInvoiceAmount(DBMoney value) => _invoiceAmount = value ?? DBMoney.UNSET;

        public DBString getControlId() => _controlId;
        public void setControlId(DBString value) => _controlId = value ?? DBString.UNSET;

        public bool isAuthenticated() => _authenticated;
        public void setAuthenticated(bool value) => _authenticated = value;

        /// <summary>
        /// Registers the account with UPS by a recent invoice. UPS cannot be reached from the
        /// stand-in, so there is no answer: null, which the caller takes as not authenticated.
        /// </summary>
        public RegistrationService.RegisterResult updateAccountWithInvoiceData(InvoiceData invoiceData) => null;

        /// <summary>The invoice UPS is asked about; nothing reads it, as UPS is never asked.</summary>
        public class InvoiceData
        {
            public InvoiceData(string invoice, string invoiceDate, string invoiceAmount, string controlId)
            {
            }
        }
    }
}
