/*
 * Wraps a Stamps account object from the cordage library as a bindable settings model. The static
 * From factory copies the account's stored settings into change-notifying properties. It then
 * attaches a handler so that later edits to the user name or password are written back and
 * re-verified. Save copies every property back onto the underlying account, converting booleans,
 * the ship time and money strings into the library's types. The constructor loads the package type
 * names once into a static list that all instances share.
 */
using ReadyShipper.Cordage;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Images;
using ReadyShipper.Windows.Main;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using ReadyShipper.App;
using ReadyShipper.Constants;

namespace ReadyShipper.Model.Shipping
{
    public class StampsShipperAccount : NativeShipperPostageAccount<com.nortetor.cordage.stamps.StampsAccount,
            com.nortetor.cordage.stamps.StampsShipModule>
    {
        /// <summary>
        /// Basic validation starts on and advanced starts off, so the two begin as opposites; From
        /// keeps them opposite, but the setters themselves do not enforce it.
        /// </summary>
        private bool _isBasicAddressValidation = true;
        private string _activePackageType;
        private string _customFormsFolder;
        private com.nortetor.cordage.stamps.StampsShipModule _stampsShipModule;
        private string _meterNo;
        private bool _notifyRecipient;
        private bool _notifyShipper;
        private bool _deliveryNotificationForShipper;
        /// <summary>
        /// Default daily ship time, kept only when From is not given an account; Save parses this
        /// text with DateTime.TryParse.
        /// </summary>
        private string _dailyShipTime = "14:00:00";
        private bool _isAdvancedAddressValidation;
        private string _buyPostageAmount;
        private string _buyPostageRequestFeedback;

        public override BitmapImage Logo => ImageProvider.GetImage(ImageKey.StampsLogo);

        public override ShipCompanyType Company => ShipCompanyType.Stamps;

        /// <summary>
        /// Looks the module up lazily and caches it; if the lookup returns null, nothing is cached,
        /// so the next read tries again.
        /// </summary>
        private com.nortetor.cordage.stamps.StampsShipModule CordageShipModule
        {
            get
            {
                if (_stampsShipModule == null)
                {
                    _stampsShipModule = CordageShippingModules.Instance.GetShippingModuleByType<com.nortetor.cordage.stamps.StampsShipModule>();
                }
                return _stampsShipModule;
            }
        }

        /// <summary>
        /// Static and shared by every instance, so it is filled once by the first constructor whose
        /// module lookup succeeds.
        /// </summary>
        public static List<string> PackageTypes { get; set; }

        public List<string> BuyPostageAmounts
        {
            get
            {
                // Asks the core ship service on every read and returns a new list each time; From
                // reads element 0, which throws if the service returns no amounts.
                return App.ReadyShipperApplication.CoreShipService.getStampsShipModule().getPostagePurchaseAmounts().ToList<string>();
            }
        }

        public string BuyPostageAmount
        {
            get { return _buyPostageAmount; }
            set
            {
                // Ordinal comparison is case-sensitive, so "10 usd" replacing "10 USD" counts as a
                // change and raises notification.
                if (string.Equals(_buyPostageAmount, value, StringComparison.Ordinal))
                {
                    return;
                }

                _buyPostageAmount = value;
                OnPropertyChanged(nameof(BuyPostageAmount));
            }
        }

        public string BuyPostageRequestFeedback
        {
            get { return _buyPostageRequestFeedback; }
            set
            {
                if (string.Equals(_buyPostageRequestFeedback, value, StringComparison.Ordinal))
                {
                    return;
                }

                _buyPostageRequestFeedback = value;
                OnPropertyChanged(nameof(BuyPostageRequestFeedback));
            }
        }

        public string ActivePackageType
        {
            get { return _activePackageType; }
            set
            {
                if (string.Equals(_activePackageType, value, StringComparison.Ordinal))
                {
                    return;
                }
                // The string setters below follow one pattern: an unchanged value returns early,
                // otherwise SetField is called and a change notification is raised by name.
                SetField(ref _activePackageType, value);
                OnPropertyChanged(nameof(ActivePackageType));
            }
        }

        public string CustomFormsFolder
        {
            get { return _customFormsFolder; }
            set
            {
                if (string.Equals(_customFormsFolder, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetField(ref _customFormsFolder, value);
                OnPropertyChanged(nameof(CustomFormsFolder));
            }
        }
        public string MeterNo
        {
            get { return _meterNo; }
            set
            {
                if (string.Equals(_meterNo, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetField(ref _meterNo, value);
                OnPropertyChanged(nameof(MeterNo));
            }
        }

        public bool IsNotifyRecipient
        {
            get { return _notifyRecipient; }
            set
            {
                // The boolean setters compare by value and skip the notification when the flag is
                // already set.
                if (_notifyRecipient == value)
                {
                    return;
                }
                SetField(ref _notifyRecipient, value);
                OnPropertyChanged(nameof(IsNotifyRecipient));
            }
        }

        public bool IsNotifyShipper
        {
            get { return _notifyShipper; }
            set
            {
                if (_notifyShipper == value)
                {
                    return;
                }
                SetField(ref _notifyShipper, value);
                OnPropertyChanged(nameof(IsNotifyShipper));
            }
        }

        public bool IsDeliveryNotificationForShipper
        {
            get { return _deliveryNotificationForShipper; }
            set
            {
                if (_deliveryNotificationForShipper == value)
                {
                    return;
                }
                SetField(ref _deliveryNotificationForShipper, value);
                OnPropertyChanged(nameof(IsDeliveryNotificationForShipper));
            }
        }

        public string DailyShipTime
        {
            get { return _dailyShipTime; }
            set
            {
                if (string.Equals(_dailyShipTime, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetField(ref _dailyShipTime, value);
                OnPropertyChanged(nameof(DailyShipTime));
            }
        }

        private bool _isDeliveryConfirmation;
        public bool IsDeliveryConfirmation
        {
            get { return _isDeliveryConfirmation; }
            set
            {
                if(_isDeliveryConfirmation == value)
                {
                    return;
                }

                SetField(ref _isDeliveryConfirmation, value);
                OnPropertyChanged(nameof(IsDeliveryConfirmation));
            }
        }

        private bool _isHiddenPostage;
        public bool IsHiddenPostage
        {
            get { return _isHiddenPostage; }
            set
            {
                if(_isHiddenPostage == value)
                {
                    return;
                }

                SetField(ref _isHiddenPostage, value);
                OnPropertyChanged(nameof(IsHiddenPostage));
            }
        }

        private bool _isTestModeEnabled;
        public bool IsTestModeEnabled
        {
            get { return _isTestModeEnabled; }
            set
            {
                if(_isTestModeEnabled == value)
                {
                    return;
                }

                SetField(ref _isTestModeEnabled, value);
                OnPropertyChanged(nameof(IsTestModeEnabled));
            }
        }

        private bool _isAutobuyPostage;
        public bool IsAutobuyPostage
        {
            get { return _isAutobuyPostage; }
            set
            {
                if(_isAutobuyPostage == value)
                {
                    return;
                }

                SetField(ref _isAutobuyPostage, value);
                OnPropertyChanged(nameof(IsAutobuyPostage));
            }
        }

        private string _autobuyAmount;
        public string AutobuyAmount
        {
            get { return _autobuyAmount; }
            set
            {
                if (string.Equals(_autobuyAmount, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetField(ref _autobuyAmount, value);
                OnPropertyChanged(nameof(AutobuyAmount));
            }
        }

        private string _postageAmount;
        public string PostageAmount
        {
            get { return _postageAmount; }
            set
            {
                if(string.Equals(_postageAmount, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetField(ref _postageAmount, value);
                OnPropertyChanged(nameof(PostageAmount));
            }
        }

        /// <summary>
        /// Fixed choices, rebuilt as a new list on each read; From falls back to "10 USD" from this
        /// set when the account returns no amount.
        /// </summary>
        public List<string> Amounts => new List<string> { "10 USD", "25 USD", "50 USD", "250 USD" };

        public bool IsAdvancedAddressValidation
        {
            get { return _isAdvancedAddressValidation;  }
            set
            {
                if (_isAdvancedAddressValidation == value)
                {
                    return;
                }

                SetField(ref _isAdvancedAddressValidation, value);
                OnPropertyChanged(nameof(IsAdvancedAddressValidation));
            }
        }

        public bool IsBasicAddressValidation
        {
            get { return _isBasicAddressValidation; }
            set
            {
                if (_isBasicAddressValidation == value)
                {
                    return;
                }

                SetField(ref _isBasicAddressValidation, value);
                OnPropertyChanged(nameof(IsBasicAddressValidation));
            }
        }

        public StampsShipperAccount(com.nortetor.cordage.stamps.StampsAccount account) :
            base(account)
        {
            // If the module lookup yields null, the constructor stops early and PackageTypes stays
            // unloaded until another instance succeeds.
            try
            {
                if (CordageShipModule == null)
                    return;

                if (PackageTypes == null)
                {
                    // Only the first successful instance loads the names; later instances see a
                    // non-null list and skip the call.
                    PackageTypes = com.nortetor.cordage.stamps.PackageType.getAllPackageTypeNames().ToNativeList();
                }
            }
            catch (System.NullReferenceException)
            {
            }
            catch (System.Exception e)
            {
                // Other failures are logged through the main window's dispatcher and do not
                // propagate, so a half-initialised account object can still be returned; a
                // NullReferenceException is dropped without logging.
                MainWindow.AddErrorLogWithDispatcher(
                    string.Format("Stamps.com Shipper Account instance initialization failed.\r\n\tReason is {0}", e.Message));
            }
        }

        /// <summary>
        /// Builds the model, and when an account is given, copies its settings in before the change
        /// handler is attached, so these initial assignments never trigger Save or re-verification;
        /// a null account yields a model with default values that still gets the handler.
        /// </summary>
        public static StampsShipperAccount From(com.nortetor.cordage.stamps.StampsAccount account)
        {
            var obj = new StampsShipperAccount(account);

            if (account != null)
            {
                obj.MeterNo = account.getMeterNumber();
                obj.AccountId = account.getUsername();
                obj.Password = account.getPassword();
                obj.AccountAlias = account.getName();
                // The stored flag is strict validation, so strict true gives basic false and
                // advanced true, and strict false gives basic true and advanced false.
                obj.IsBasicAddressValidation = !account.isStrictAddressValidation();
                obj.IsAdvancedAddressValidation = !obj.IsBasicAddressValidation;
                obj.ActivePackageType = account.getDefaultPackageType();
                obj.IsDeliveryConfirmation = account.isDeliveryConfirmation();
                obj.IsHiddenPostage = account.isHiddenPostage();
                obj.IsTestModeEnabled = account.isTestMode();
                // Reads the ship time through the account's module cast to the generic shipping
                // module type; Save writes it back through getShipModule.
                obj.DailyShipTime = ((com.nortetor.cordage.plugins.ShippingModule)account.getModule()).getDailyShipTime().safeToString();
                obj.IsNotifyRecipient = account.isShipNotifyRecipient().safeBooleanValue(false);
                obj.IsNotifyShipper = account.isShipNotifyShipper().safeBooleanValue(false);
                obj.IsDeliveryNotificationForShipper = account.isDeliveryNotifyShipper().safeBooleanValue(false);
                obj.CustomFormsFolder = account.getCustomFormsFolder();
                obj.IsAutobuyPostage = account.isAutoBuyPostageEnabled();
                // When the converted amount is null, "10 USD" is used instead, matching the first
                // entry of Amounts.
                obj.PostageAmount = account.getAutoBuyRepurchaseAmount().safeToString() ?? "10 USD";
                obj.AutobuyAmount = account.getAutoBuyTriggerAmount().safeToString() ?? "10 USD";

                // Verifies the credentials just loaded, using the AccountId and Password that were
                // copied from the account.
                obj.VerifyAccount(acc => obj.IsAccountVerified(acc, obj.AccountId, obj.Password));
            }

            // Preselects the first purchase amount the service offers, whether or not an account
            // was given.
            obj.BuyPostageAmount = obj.BuyPostageAmounts[0];

            obj.PropertyChanged += (s, e) =>
            {
                // Only credential edits reach Save here; changes to any other property are not
                // written to the account by this handler.
                if (e.PropertyName != nameof(AccountId) && e.PropertyName != nameof(Password))
                {
                    return;
                }
                // Save runs before verification so the underlying account holds the new user name
                // and password when they are checked.
                obj.Save();
                obj.VerifyAccount(acc => obj.IsAccountVerified(acc, obj.AccountId, obj.Password));
            };
            return obj;
        }

        /// <summary>
        /// Copies every property onto the underlying account; when the base class has no account,
        /// nothing is written.
        /// </summary>
        public override void Save()
        {
            com.nortetor.cordage.stamps.StampsAccount acct = CordageAccount;
            if (acct == null)
            {
                return;
            }
            acct.setMeterNumber(MeterNo);
            acct.setUsername(AccountId);
            acct.setPassword(Password);
            acct.setName(AccountAlias);
            // Only the advanced flag is stored; the basic flag has no setter of its own on the
            // account and is restored as its opposite by From.
            acct.setStrictAddressValidation(new java.lang.Boolean(IsAdvancedAddressValidation));
            acct.setDefaultPackageType(ActivePackageType);
            acct.setDeliveryConfirmation(new java.lang.Boolean(IsDeliveryConfirmation));
            // The hidden postage option is written to the account's stealth postage setting.
            acct.setStealthPostage(new java.lang.Boolean(IsHiddenPostage));
            acct.setTestMode(IsTestModeEnabled);

            // For example "14:00:00" parses to hour 14, minute 0, second 0; text that does not
            // parse leaves the module's stored ship time unchanged.
            if (DateTime.TryParse(DailyShipTime, out var time))
            {
                acct.getShipModule().setDailyShipTime(com.nortetor.cordage.util.dbtypes.DBTimeOfDay.of(time.Hour, time.Minute, time.Second));
            }

            // Notification flags are wrapped in the library's DBBoolean type, while delivery
            // confirmation and stealth postage above use java.lang.Boolean.
            acct.setShipNotifyRecipient(com.nortetor.cordage.util.dbtypes.DBBoolean.of(IsNotifyRecipient));
            acct.setShipNotifyShipper(com.nortetor.cordage.util.dbtypes.DBBoolean.of(IsNotifyShipper));
            acct.setDeliveryNotifyShipper(com.nortetor.cordage.util.dbtypes.DBBoolean.of(IsDeliveryNotificationForShipper));
            acct.setCustomFormsFolder(CustomFormsFolder);
            acct.setAutoBuyPostageEnabled(IsAutobuyPostage);
            // Both auto-buy amounts are kept as text such as "10 USD" and handed to
            // DBMoney.fromString for conversion.
            acct.setAutoBuyRepurchaseAmount(com.nortetor.cordage.util.dbtypes.DBMoney.fromString(PostageAmount));
            acct.setAutoBuyTriggerAmount(com.nortetor.cordage.util.dbtypes.DBMoney.fromString(AutobuyAmount));
        }
    }
}
