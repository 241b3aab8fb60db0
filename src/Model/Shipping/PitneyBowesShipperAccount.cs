/*
 * Wraps a backing postage account as a bindable settings object: each setting lives in a private
 * field and raises PropertyChanged only when its value actually changes. The implicit conversion
 * copies settings out of the backing account and starts a background merchant lookup. It also
 * subscribes so that every later EmailId change saves the settings back and repeats the lookup.
 * When the lookup finishes it fills the account number and merchant details, which
 * AccountNumberWithStatusAndReason combines into one display string. Save writes the settings back
 * to the backing account, and sets the module's daily ship time only if the stored text parses as
 * a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reactive.Subjects;
using System.Windows.Media.Imaging;
using cordage = com.nortetor.cordage;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Images;
using com.nortetor.cordage.registration.accounts;
using ReadyShipper.Constants;
using com.nortetor.cordage.pitneybowes.shippingmodule;
using ReadyShipper.Cordage;
using com.nortetor.cordage.model;
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Model.Shipping
{
    public class PitneyBowesShipperAccount : NativeShipperPostageAccount<PitneyBowesAccount, PitneyBowesShipModule>
    {
        private string _packageType;
        private string _activePackageType;
        private bool _isDeliveryConfirmation;
        private bool _isEnableTestMode;
        private string _emailId;
        private bool _isAdvancedAddressValidation;
        private bool _isBasicAddressValidation;
        private bool _isAddOrdersToManifest;
        private string _accountNumber;
        private string _enterpriseAccount;
        private string _fullName;
        private string _merchantStatus;
        private string _merchantStatusReason;
        private string _subscriptionAccount;
        private string _registeredDate;
        public override System.Windows.Media.Imaging.BitmapImage Logo
        {
            get
            {
                return ImageProvider.GetImage(ImageKey.PitneyBowesSmallLogo);
            }
        }

        public override ShipCompanyType Company
        {
            get { return ShipCompanyType.PitneyBowes; }
        }

        private PitneyBowesShipModule _pitneyBowesShipModule;
        private PitneyBowesShipModule CordageShipModule
        {
            // The module is looked up on first use and cached. If the lookup yields null, the ??
            // runs it again on the next read.
            get { return _pitneyBowesShipModule ?? (_pitneyBowesShipModule = CordageShippingModules.Instance.GetShippingModuleByType<PitneyBowesShipModule>()); }
        }

        /// <summary>
        /// This is static, so the first constructor call that succeeds fills it and every instance
        /// then shares it; because it is publicly settable, any code can also replace it.
        /// </summary>
        public static List<string> PackageTypeItems { get; set; }

        public string PackageType
        {
            get
            {
                return _packageType;
            }
            set
            {
                // The comparison is ordinal and case-sensitive, so a change only in letter case
                // still counts as a change and raises a notification.
                if (string.Equals(_packageType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _packageType = value;
                OnPropertyChanged("PackageType");
            }
        }

        public List<string> PackageTypes
        {
            get
            {
                // The module is queried on every read and a new list is built each time; unlike
                // PackageTypeItems, nothing is cached.
                return CordageShipModule.getPackageTypes().ToList();
            }
        }

        public string ActivePackageType
        {
            get
            {
                return _activePackageType;
            }
            set
            {
                if (string.Equals(_activePackageType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _activePackageType = value;
                OnPropertyChanged("ActivePackageType");
            }
        }

        public bool IsDeliveryConfirmation
        {
            get
            {
                return _isDeliveryConfirmation;
            }
            set
            {
                if (_isDeliveryConfirmation == value)
                {
                    return;
                }
                _isDeliveryConfirmation = value;
                OnPropertyChanged("IsDeliveryConfirmation");
            }
        }

        public bool IsEnableTestMode
        {
            get
            {
                return _isEnableTestMode;
            }
            set
            {
                if (_isEnableTestMode == value)
                {
                    return;
                }
                _isEnableTestMode = value;
                OnPropertyChanged("IsEnableTestMode");
            }
        }

        public string EmailId
        {
            get
            {
                return _emailId;
            }
            set
            {
                // An equal value returns early, so assigning the same email raises no
                // PropertyChanged, and the handler attached in the implicit conversion neither
                // saves nor re-runs the lookup.
                if (string.Equals(_emailId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _emailId = value;
                OnPropertyChanged("EmailId");
            }
        }

        public bool IsAdvancedAddressValidation
        {
            get
            {
                return _isAdvancedAddressValidation;
            }
            set
            {
                if (_isAdvancedAddressValidation == value)
                {
                    return;
                }
                _isAdvancedAddressValidation = value;
                OnPropertyChanged("IsAdvancedAddressValidation");
            }
        }

        public bool IsBasicAddressValidation
        {
            get
            {
                return _isBasicAddressValidation;
            }
            set
            {
                if (_isBasicAddressValidation == value)
                {
                    return;
                }
                _isBasicAddressValidation = value;
                OnPropertyChanged("IsBasicAddressValidation");
            }
        }

        /// <summary>
        /// Defaults to 14:00:00, so Save has a parsable time even when no backing account supplied
        /// one.
        /// </summary>
        private string _dailyShipTime = "14:00:00";
        public string DailyShipTime
        {
            get
            {
                return _dailyShipTime;
            }
            set
            {
                if (string.Equals(_dailyShipTime, value, StringComparison.Ordinal))
                {
                    return;
                }
                _dailyShipTime = value;
                OnPropertyChanged("DailyShipTime");
            }
        }

        public bool IsAddOrdersToManifest
        {
            get
            {
                return _isAddOrdersToManifest;
            }
            set
            {
                if (_isAddOrdersToManifest == value)
                {
                    return;
                }
                _isAddOrdersToManifest = value;
                OnPropertyChanged("IsAddOrdersToManifest");
            }
        }

        public string AccountNumber
        {
            get
            {
                return _accountNumber;
            }
            set
            {
                if (string.Equals(_accountNumber, value, StringComparison.Ordinal))
                {
                    return;
                }
                _accountNumber = value;
                // This also notifies AccountNumberWithStatusAndReason, because that text is built
                // from this value; the MerchantStatus and MerchantStatusReason setters do the
                // same.
                OnPropertyChanged("AccountNumberWithStatusAndReason");
                OnPropertyChanged("AccountNumber");
            }
        }

        public string EnterpriseAccount
        {
            get
            {
                return _enterpriseAccount;
            }
            set
            {
                if (string.Equals(_enterpriseAccount, value, StringComparison.Ordinal))
                {
                    return;
                }
                _enterpriseAccount = value;
                OnPropertyChanged("EnterpriseAccount");
            }
        }

        public string FullName
        {
            get
            {
                return _fullName;
            }
            set
            {
                if (string.Equals(_fullName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _fullName = value;
                OnPropertyChanged("FullName");
            }
        }

        public string MerchantStatus
        {
            get
            {
                return _merchantStatus;
            }
            set
            {
                if (string.Equals(_merchantStatus, value, StringComparison.Ordinal))
                {
                    return;
                }
                _merchantStatus = value;
                OnPropertyChanged("AccountNumberWithStatusAndReason");
                OnPropertyChanged("MerchantStatus");
            }
        }

        public string MerchantStatusReason
        {
            get
            {
                return _merchantStatusReason;
            }
            set
            {
                if (string.Equals(_merchantStatusReason, value, StringComparison.Ordinal))
                {
                    return;
                }
                _merchantStatusReason = value;
                OnPropertyChanged("AccountNumberWithStatusAndReason");
                OnPropertyChanged("MerchantStatusReason");
            }
        }

        public string SubscriptionAccount
        {
            get
            {
                return _subscriptionAccount;
            }
            set
            {
                if (string.Equals(_subscriptionAccount, value, StringComparison.Ordinal))
                {
                    return;
                }
                _subscriptionAccount = value;
                OnPropertyChanged("SubscriptionAccount");
            }
        }

        public string RegisteredDate
        {
            get
            {
                return _registeredDate;
            }
            set
            {
                if (string.Equals(_registeredDate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _registeredDate = value;
                OnPropertyChanged("RegisteredDate");
            }
        }

        /// <summary>
        /// Rebuilt on every read and never stored, so it only stays current in bindings through the
        /// extra notifications its three source setters raise.
        /// </summary>
        public string AccountNumberWithStatusAndReason
        {
            get
            {
                var sb = new StringBuilder();
                sb.Append(AccountNumber);

                // Status is compared with "active" after lowercasing, and null is treated as
                // empty. Example: account 123 with status "Suspended" and reason "Unpaid" gives
                // "123 (Suspended, Unpaid)"; with no reason it gives "123 (Suspended)"; with
                // status "Active", blank, or a reason but no status, it gives just "123".
                if (((MerchantStatus ?? string.Empty).ToLower() != "active"))
                {
                    if (!string.IsNullOrWhiteSpace(MerchantStatus) && !string.IsNullOrWhiteSpace(MerchantStatusReason))
                    {
                        sb.Append(string.Format(" ({0}, {1})", MerchantStatus, MerchantStatusReason));
                    }
                    else if (!string.IsNullOrWhiteSpace(MerchantStatus))
                    {
                        sb.Append(string.Format(" ({0})", MerchantStatus));
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// The shared package list is filled on the first construction. A NullReferenceException is
        /// swallowed silently and leaves the list null, so the next construction tries again; any
        /// other exception is reported to the main window's error log.
        /// </summary>
        public PitneyBowesShipperAccount(PitneyBowesAccount account) : base(account) 
        {
            try
            {
                if (PackageTypeItems == null)
                {
                    PackageTypeItems = CordageShippingModules.Instance.GetShippingModuleByType<PitneyBowesShipModule>().getPackageTypes().ToList();
                }
            }
            catch (NullReferenceException) { }
            catch (Exception e)
            {
                Windows.Main.MainWindow.AddErrorLogWithDispatcher(string.Format("Unable to initialize Pitney Bowes account ({0}).", e.Message));
            }
        }
        
        /// <summary>
        /// Builds a fully wired instance from a backing account. For a null account the alias falls
        /// back to a fixed label and no settings are copied, but the lookup call and the handler
        /// are still set up.
        /// </summary>
        public static implicit operator PitneyBowesShipperAccount(PitneyBowesAccount account)
        {
            var acct = new PitneyBowesShipperAccount(account);
            acct.AccountAlias = account?.getName() ?? "Pitney Bowes";

            if (account != null)
            {
                acct.EmailId = account.getUsername();
                // Both validation flags come from the account's single strict flag and are always
                // opposites: strict gives Advanced true and Basic false.
                acct.IsBasicAddressValidation = !account.isStrictAddressValidation();
                acct.IsAdvancedAddressValidation = !acct.IsBasicAddressValidation;
                acct.ActivePackageType = account.getDefaultPackageType();
                acct.IsDeliveryConfirmation = account.isDeliveryConfirmation();
                acct.IsEnableTestMode = account.isTestMode();
                // This replaces the 14:00:00 default with the module's stored daily ship time,
                // read through its DBType string form.
                acct.DailyShipTime = ((DBType)account.getModule().getDailyShipTime()).safeToString();
                acct.IsAddOrdersToManifest = account.isAddOrdersToManifest();
            }

            // All settings are copied before the handler below is attached, so loading them never
            // triggers a save.
            acct.UpdateMerchantInformation();
            // Only EmailId changes react. Saving comes first so the backing account holds the new
            // username before the merchant lookup runs against it again. The AccountNumber and
            // status changes made by the lookup itself are filtered out here.
            acct.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != "EmailId")
                {
                    return;
                }

                acct.Save();
                acct.UpdateMerchantInformation();
            };

            return acct;
        }

        /// <summary>
        /// Does nothing without a backing account. Otherwise it shows a placeholder while the
        /// lookup runs, then applies the result in a continuation.
        /// </summary>
        private void UpdateMerchantInformation()
        {
            if (CordageAccount == null)
            {
                return;
            }

            // Not validated until the lookup below completes
            IsValidated = false;
            // The placeholder goes through the AccountNumber setter, so the combined display text
            // is notified as well.
            AccountId = AccountNumber = "Loading...";
            System.Threading.Tasks.Task.Factory.StartNew<com.nortetor.cordage.pitneybowes.model.MerchantInformation>(() =>
            {
                try
                {
                    // This runs on a background task; any exception is logged and turned into a
                    // null result below.
                    return CordageAccount.getModule().getRegisteredMerchant(CordageAccount);
                }
                catch (Exception e)
                {
                    e.Log(string.Format("Unable to obtain merchant information of account.\r\n\tReason is {0}", e.Message));
                }
                
                return null as com.nortetor.cordage.pitneybowes.model.MerchantInformation;
            })
            .ContinueWith((task) =>
            {
                // The result is null when the lookup threw or returned nothing. Both identifiers
                // then read "Failed", and IsValidated is true only when a merchant record arrived.
                AccountId = task.Result != null ? task.Result.accountNumber : "Failed";
                AccountNumber = task.Result != null ? task.Result.accountNumber : "Failed";
                IsValidated = task.Result != null;
                // Merchant details are copied only on success; after a failure the previous
                // enterprise account, name, status and dates stay as they were.
                if (IsValidated)
                {
                    EnterpriseAccount = task.Result.enterpriseAccount;
                    FullName = task.Result.fullName;
                    MerchantStatus = task.Result.merchantStatus;
                    MerchantStatusReason = task.Result.merchantStatusReason;

                    SubscriptionAccount = task.Result.subscriptionAccount;
                    // The registration date is formatted with the medium date style, with null
                    // passed as safeToString's fallback argument.
                    RegisteredDate = task.Result.registeredDate.safeToString(org.joda.time.format.DateTimeFormat.mediumDate(), default(string));
                }
            });
        }

        public override void Save()
        {
            if (CordageAccount == null)
            {
                return;
            }

            CordageAccount.setName(AccountAlias);
            CordageAccount.setUsername(EmailId);
            // Strictness is taken from IsAdvancedAddressValidation alone; IsBasicAddressValidation
            // is not read on save.
            CordageAccount.setStrictAddressValidation(IsAdvancedAddressValidation);
            CordageAccount.setDefaultPackageType(ActivePackageType);
            CordageAccount.setDeliveryConfirmation(IsDeliveryConfirmation);
            CordageAccount.setTestMode(IsEnableTestMode);
            CordageAccount.setAddOrdersToManifest(IsAddOrdersToManifest);

            DateTime shipTime;
            // TryParse uses the current culture. An unparsable value leaves the module's time
            // unchanged, while "14:30:00" is stored as hour 14, minute 30, second 0. Unlike the
            // other settings, this one is written to the ship module rather than to the account.
            if (DateTime.TryParse(DailyShipTime, out shipTime))
            {
                CordageAccount.getShipModule().setDailyShipTime(DBTimeOfDay.of(shipTime.Hour, shipTime.Minute, shipTime.Second));
            }
        }
    }
}
