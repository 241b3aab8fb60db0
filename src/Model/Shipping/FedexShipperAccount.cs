/*
 * Wraps a Cordage FedEx account as a settings model whose properties raise change notifications
 * for the UI. The implicit conversion from a FedExAccount copies the account's credentials,
 * address and shipping options into these properties. The UI then edits them, and Save writes them
 * back onto CordageAccount from the base class, mostly as Cordage DB-typed values. Two pieces of
 * state are static and shared by every instance: the lazily cached FedEx ship module and the
 * PackageTypeItems list that the constructor fills once. A caller converts or creates an account,
 * edits its properties, then calls Save.
 */
using ReadyShipper.Constants;
using ReadyShipper.Utils.Images;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using ReadyShipper.Cordage;
using ReadyShipper.UserControls.Settings.Templates;
using ReadyShipper.Windows.Main;
using System;


namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Settings model for one FedEx account, built on the generic native account base typed to the
    /// Cordage FedEx account and ship module, and exposing its address through ISettingsAddress.
    /// </summary>
    public class FedexShipperAccount : NativeShipperAccount<com.nortetor.cordage.fedex.FedExAccount,
            com.nortetor.cordage.fedex.FedExShipModule>, ISettingsAddress {
        /// <summary>
        /// Backing cache for CordageShipModule, shared by all instances and filled on its first
        /// read.
        /// </summary>
        private static com.nortetor.cordage.fedex.FedExShipModule _fedexShipModule;
        private string _meterNumber;
        private string _userKey;
        private bool _isResidential;
        private string _name;
        private string _address;
        private string _address2;
        private string _companyName;
        private string _city;
        private string _state;
        private string _postalCode;
        private string _country;
        private string _phone;
        private string _email;
        private string _pickupType;
        private string _customerClassification;
        private List<string> _pickupTypeItems;
        private List<string> _customerClassificationItems;
        private string _smartPostHubID;
        private string _ancillaryEndorsement;
        private bool _isAdvancedAddressValidation;
        private bool _isDefaultFedExOneRate;
        private bool _isCustomsValue;
        private bool _isDutiesAndTaxesPayorAccountNumber;
        private bool _isShipperAccountNumber;
        private bool _isTermsAndConditions;
        private bool _isTransportationCharges;
        private string _thirdPartyAccountNo;
        private string _thirdPartyZipCode;
        private string _thirdPartyCountry;
        private string _activePackageType;
        private bool _isEnableTestMode;
        private bool _isThirdPartyBilling;
        private string _taxId;
        private string _taxType;

        /// <summary>
        /// Logo is looked up through ImageProvider on every read; nothing is cached here.
        /// </summary>
        public override BitmapImage Logo => ImageProvider.GetImage(ImageKey.FedExLogo);

        public override ShipCompanyType Company => ShipCompanyType.FedEx;

        /// <summary>
        /// Uses a null-coalescing assignment, so the module lookup runs only while the cache is
        /// null. If the lookup returns null, nothing is cached and the next read looks it up again.
        /// </summary>
        private static com.nortetor.cordage.fedex.FedExShipModule CordageShipModule {
            get {
                return (_fedexShipModule) ?? (
                           _fedexShipModule = CordageShippingModules.Instance.GetShippingModuleByType<com.nortetor.cordage.fedex.FedExShipModule>());
            }
        }

        /// <summary>
        /// Every string property follows this pattern: string.Equals compares ordinally and treats
        /// two nulls as equal. Assigning the current value therefore raises no PropertyChanged,
        /// while null to empty or a case-only change does raise it.
        /// </summary>
        public string MeterNumber {
            get => _meterNumber;
            set {
                if (string.Equals(_meterNumber, value))
                    return;
                _meterNumber = value;
                OnPropertyChanged(nameof(MeterNumber));
            }
        }

        public string UserKey {
            get => _userKey;
            set {
                if (string.Equals(_userKey, value))
                    return;
                _userKey = value;
                OnPropertyChanged(nameof(UserKey));
            }
        }

        /// <summary>
        /// Boolean properties use the same guard with ==, so notifications fire only on a real
        /// change from true to false or back.
        /// </summary>
        public bool IsResidential {
            get => _isResidential;
            set {
                if (_isResidential == value)
                    return;
                _isResidential = value;
                OnPropertyChanged(nameof(IsResidential));
            }
        }

        public string Name {
            get => _name;
            set {
                if (string.Equals(_name, value))
                    return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Address {
            get => _address;
            set {
                if (string.Equals(_address, value))
                    return;
                _address = value;
                OnPropertyChanged(nameof(Address));
            }
        }

        public string Address2 {
            get => _address2;
            set {
                if (string.Equals(_address2, value))
                    return;
                _address2 = value;
                OnPropertyChanged(nameof(Address2));
            }
        }

        public string CompanyName {
            get => _companyName;
            set {
                if (string.Equals(_companyName, value))
                    return;
                _companyName = value;
                OnPropertyChanged(nameof(CompanyName));
            }
        }

        public string City {
            get => _city;
            set {
                if (string.Equals(_city, value))
                    return;
                _city = value;
                OnPropertyChanged(nameof(City));
            }
        }

        public string State {
            get => _state;
            set {
                if (string.Equals(_state, value))
                    return;
                _state = value;
                OnPropertyChanged(nameof(State));
            }
        }

        public string PostalCode {
            get => _postalCode;
            set {
                if (string.Equals(_postalCode, value))
                    return;
                _postalCode = value;
                OnPropertyChanged(nameof(PostalCode));
            }
        }

        public string Country {
            get => _country;
            set {
                if (string.Equals(_country, value))
                    return;
                _country = value;
                OnPropertyChanged(nameof(Country));
            }
        }

        public string Phone {
            get => _phone;
            set {
                if (string.Equals(_phone, value))
                    return;
                _phone = value;
                OnPropertyChanged(nameof(Phone));
            }
        }

        public string Email {
            get => _email;
            set {
                if (string.Equals(_email, value))
                    return;
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        /// <summary>
        /// Static, so every account shares one list; the constructor fills it only while it is
        /// still null.
        /// </summary>
        public static List<string> PackageTypeItems { get; set; }



        public string PickupType {
            get => _pickupType;
            set {
                if (string.Equals(_pickupType, value))
                    return;
                _pickupType = value;
                OnPropertyChanged(nameof(PickupType));
            }
        }

        public string CustomerClassification {
            get => _customerClassification;
            set {
                if (string.Equals(_customerClassification, value))
                    return;
                _customerClassification = value;
                OnPropertyChanged(nameof(CustomerClassification));
            }
        }

        /// <summary>
        /// object.Equals on two lists compares references. Assigning a new list with the same
        /// contents still notifies, but changing the current list in place raises nothing.
        /// </summary>
        public List<string> PickupTypeItems {
            get => _pickupTypeItems;
            set {
                if (Equals(_pickupTypeItems, value))
                    return;
                _pickupTypeItems = value;
                OnPropertyChanged(nameof(PickupTypeItems));
            }
        }

        public List<string> CustomerClassificationItems {
            get => _customerClassificationItems;
            set {
                if (Equals(_customerClassificationItems, value))
                    return;
                _customerClassificationItems = value;
                OnPropertyChanged(nameof(CustomerClassificationItems));
            }
        }

        public string SmartPostHubID {
            get => _smartPostHubID;
            set {
                if (string.Equals(_smartPostHubID, value))
                    return;
                _smartPostHubID = value;
                OnPropertyChanged(nameof(SmartPostHubID));
            }
        }

        public string AncillaryEndorsement {
            get => _ancillaryEndorsement;
            set {
                if (string.Equals(_ancillaryEndorsement, value))
                    return;
                _ancillaryEndorsement = value;
                OnPropertyChanged(nameof(AncillaryEndorsement));
            }
        }

        /// <summary>
        /// Builds a new list on every read, so the UI sees a fresh instance each time it binds. The
        /// first entry, "&lt;not set&gt;", is a display choice; Save passes whatever string is
        /// selected straight to setSmartPostAncillaryEndorsement.
        /// </summary>
        public List<string> AncillaryEndorsements => new List<string> {
            "<not set>",
            "Address Correction",
            "Carrier Leave If No Response",
            "Change Service",
            "Forwarding Service",
            "Return Service"
        };

        public bool IsAdvancedAddressValidation {
            get => _isAdvancedAddressValidation;
            set {
                if (_isAdvancedAddressValidation == value)
                    return;
                _isAdvancedAddressValidation = value;
                OnPropertyChanged(nameof(IsAdvancedAddressValidation));
            }
        }

        public bool IsDefaultFedExOneRate {
            get => _isDefaultFedExOneRate;
            set {
                if (_isDefaultFedExOneRate == value)
                    return;
                _isDefaultFedExOneRate = value;
                OnPropertyChanged(nameof(IsDefaultFedExOneRate));
            }
        }

        public bool IsCustomsValue {
            get => _isCustomsValue;
            set {
                if (_isCustomsValue == value)
                    return;
                _isCustomsValue = value;
                OnPropertyChanged(nameof(IsCustomsValue));
            }
        }

        public bool IsDutiesAndTaxesPayorAccountNumber {
            get => _isDutiesAndTaxesPayorAccountNumber;
            set {
                if (_isDutiesAndTaxesPayorAccountNumber == value)
                    return;
                _isDutiesAndTaxesPayorAccountNumber = value;
                OnPropertyChanged(nameof(IsDutiesAndTaxesPayorAccountNumber));
            }
        }

        public bool IsShipperAccountNumber {
            get => _isShipperAccountNumber;
            set {
                if (_isShipperAccountNumber == value)
                    return;
                _isShipperAccountNumber = value;
                OnPropertyChanged(nameof(IsShipperAccountNumber));
            }
        }

        public bool IsTermsAndConditions {
            get => _isTermsAndConditions;
            set {
                if (_isTermsAndConditions == value)
                    return;
                _isTermsAndConditions = value;
                OnPropertyChanged(nameof(IsTermsAndConditions));
            }
        }

        public bool IsTransportationCharges {
            get => _isTransportationCharges;
            set {
                if (_isTransportationCharges == value)
                    return;
                _isTransportationCharges = value;
                OnPropertyChanged(nameof(IsTransportationCharges));
            }
        }

        public string ThirdPartyAccountNo {
            get => _thirdPartyAccountNo;
            set {
                if (string.Equals(_thirdPartyAccountNo, value))
                    return;
                _thirdPartyAccountNo = value;
                OnPropertyChanged(nameof(ThirdPartyAccountNo));
            }
        }

        public string ThirdPartyZipCode {
            get => _thirdPartyZipCode;
            set {
                if (string.Equals(_thirdPartyZipCode, value))
                    return;
                _thirdPartyZipCode = value;
                OnPropertyChanged(nameof(ThirdPartyZipCode));
            }
        }

        public string ThirdPartyCountry {
            get => _thirdPartyCountry;
            set {
                if (string.Equals(_thirdPartyCountry, value))
                    return;
                _thirdPartyCountry = value;
                OnPropertyChanged(nameof(ThirdPartyCountry));
            }
        }

        public static List<string> PackageTypes { get; set; }

        public string ActivePackageType {
            get => _activePackageType;
            set {
                if (string.Equals(_activePackageType, value))
                    return;
                _activePackageType = value;
                OnPropertyChanged(nameof(ActivePackageType));
            }
        }

        public bool IsEnableTestMode {
            get => _isEnableTestMode;
            set {
                if (_isEnableTestMode == value)
                    return;
                _isEnableTestMode = value;
                OnPropertyChanged(nameof(IsEnableTestMode));
            }
        }

        public bool IsThirdPartyBilling {
            get => _isThirdPartyBilling;
            set {
                if (_isThirdPartyBilling == value)
                    return;
                _isThirdPartyBilling = value;
                OnPropertyChanged(nameof(IsThirdPartyBilling));
            }
        }

        public string TaxId {
            get => _taxId;
            set {
                if (string.Equals(_taxId, value))
                    return;
                _taxId = value;
                OnPropertyChanged(nameof(TaxId));
            }
        }

        public string TaxType {
            get => _taxType;
            set {
                if (string.Equals(_taxType, value))
                    return;
                _taxType = value;
                OnPropertyChanged(nameof(TaxType));
            }
        }

        /// <summary>
        /// Also builds a new list on each read. The chosen text goes to TaxType, which Save turns
        /// into a TaxIdType.
        /// </summary>
        public List<string> TaxTypes => new List<string> {
            "<not set>",
            "Business National",
            "Business State",
            "Business Union",
            "Personal National",
            "Personal State"
        };

        /// <summary>
        /// Runs the base constructor first, then tries once per process to fill the shared
        /// PackageTypeItems from the module's getPackageTypes. It calls GetShippingModuleByType
        /// directly rather than the cached CordageShipModule. A NullReferenceException, for example
        /// when no module is found, is swallowed and leaves the list null, so the next construction
        /// retries. Any other exception is logged through MainWindow's dispatcher. In both cases
        /// the account object is still created.
        /// </summary>
        public FedexShipperAccount(com.nortetor.cordage.fedex.FedExAccount account) : base(account) {
            try {
                if (PackageTypeItems == null)
                    PackageTypeItems = CordageShippingModules.Instance
                                                             .GetShippingModuleByType<com.nortetor.cordage.fedex.
                                                                  FedExShipModule>().
                                                              getPackageTypes().ToList();
            }
            catch (NullReferenceException) {
            }
            catch (Exception e) {
                MainWindow.AddErrorLogWithDispatcher(
                    $"Fedex Shipper Account instance initialization failed.\r\n\tReason is {e.Message}");
            }
        }

        /// <summary>
        /// Always constructs a wrapper, even for a null account. A null source returns that wrapper
        /// with every field at its default, so callers get a non-null object with empty properties.
        /// Each assignment below goes through a guarded setter, so PropertyChanged fires only for
        /// values that differ from those defaults.
        /// </summary>
        public static implicit operator FedexShipperAccount(
            com.nortetor.cordage.fedex.FedExAccount account) {
            var result = new FedexShipperAccount(account);

            if (account == null)
                return result;

            // Credentials come straight from the account's getters with no null handling;
            // AccountId and Password live in the base class.
            result.AccountId = account.getAccountNumber();
            result.MeterNumber = account.getMeterNumber();
            result.UserKey = account.getUsername();
            result.Password = account.getPassword();

            // Address fields come from the account's nested address object. The DB-typed values
            // pass through the safeToString and safeBooleanValue helpers before they are stored.
            var address = account.getAddress();
            result.Address = address.getAddress1().safeToString();
            result.Address2 = address.getAddressApt().safeToString();
            result.City = address.getCity().safeToString();
            result.CompanyName = address.getCompany().safeToString();
            result.Name = address.getName().safeToString();
            result.Email = address.getEmail().safeToString();
            result.Country = address.getCountryString().safeToString();
            result.Phone = address.getPhone().safeToString();
            result.PostalCode = address.getZip().safeToString();
            result.State = address.getState().safeToString();
            result.IsResidential = address.getResidential().safeBooleanValue();

            // Tax data sits on the account, not on the address, even though it describes the
            // ship-from party.
            result.TaxId = account.getShipFromTaxId().safeToString();
            // The null-conditional gives a null TaxType when the account has no tax id type,
            // instead of throwing.
            result.TaxType = account.getShipFromTaxIdType()?.description;
            result.AccountAlias = account.getName();
            result.ActivePackageType = account.getDefaultPackageType();
            result.IsAdvancedAddressValidation = account.isAdvanceAddressValidation();
            result.IsDefaultFedExOneRate = account.getDefaultOneRate().safeBooleanValue();
            // These five flags are always set to false on conversion, whatever the account holds.
            result.IsCustomsValue = false;
            result.IsDutiesAndTaxesPayorAccountNumber = false;
            result.IsShipperAccountNumber = false;
            result.IsTermsAndConditions = false;
            result.IsTransportationCharges = false;
            result.SmartPostHubID = account.getSmartPostHubId();
            // Stores the endorsement's name, or null when none is set. Save later hands this
            // string back to the account.
            result.AncillaryEndorsement = account.getSmartPostAncillaryEndorsement()?.name;
            result.ThirdPartyAccountNo = account.getThirdPartyAccount();
            // ThirdPartyCountry holds the country's toString text, or null when the account has
            // none.
            result.ThirdPartyCountry = account.getThirdPartyCountry()?.toString();
            // The third-party billing flag and the test mode flag are copied as plain booleans.
            result.IsThirdPartyBilling = account.isUseThirdPartyBilling();
            result.IsEnableTestMode = account.isTestMode();

            return result;
        }

        /// <summary>
        /// Asks the cached ship module for a blank account and casts it to FedExAccount; a
        /// different runtime type would throw InvalidCastException. The implicit conversion then
        /// wraps it, so a blank account gets the same property setup as a loaded one.
        /// </summary>
        public static FedexShipperAccount CreateEmptyAccount() =>
            (com.nortetor.cordage.fedex.FedExAccount)CordageShipModule.createEmptyAccount();


        /// <summary>
        /// Writes the edited values back onto CordageAccount and does nothing when it is null.
        /// Strings and booleans destined for DB-typed fields are wrapped with DBString.of and
        /// DBBoolean.of, the inverse of the safe helpers used in the conversion. Whether these
        /// changes are persisted beyond the account object depends on code outside this method.
        /// </summary>
        public override void Save() {
            var account = CordageAccount;
            if (account == null)
                return;

            account.setAccountNumber(AccountId);
            account.setMeterNumber(MeterNumber);
            account.setUsername(UserKey);
            account.setPassword(Password);

            // The address object is taken from the account and changed in place, so the account
            // sees these changes without a separate setAddress call.
            var address = account.getAddress();

            address.setAddress1(com.nortetor.cordage.util.dbtypes.DBString.of(Address));
            address.setAddressApt(com.nortetor.cordage.util.dbtypes.DBString.of(Address2));
            address.setCity(com.nortetor.cordage.util.dbtypes.DBString.of(City));
            address.setCompany(com.nortetor.cordage.util.dbtypes.DBString.of(CompanyName));
            address.setName(com.nortetor.cordage.util.dbtypes.DBString.of(Name));
            address.setEmail(com.nortetor.cordage.util.dbtypes.DBString.of(Email));
            address.setCountryString(com.nortetor.cordage.util.dbtypes.DBString.of(Country));
            address.setPhone(com.nortetor.cordage.util.dbtypes.DBString.of(Phone));
            address.setZip(com.nortetor.cordage.util.dbtypes.DBString.of(PostalCode));
            address.setState(com.nortetor.cordage.util.dbtypes.DBString.of(State));
            address.setResidential(com.nortetor.cordage.util.dbtypes.DBBoolean.of(IsResidential));

            account.setShipFromTaxId(com.nortetor.cordage.util.dbtypes.DBString.of(TaxId));
            // Uses the TaxType text for both constructor arguments. The conversion reads it back
            // through the description field, so a round trip keeps that text.
            account.setShipFromTaxIdType(new com.nortetor.orders.TaxIdType(TaxType, TaxType));
            // AccountAlias maps to the account's name, matching getName in the conversion.
            account.setName(AccountAlias);
            account.setDefaultPackageType(ActivePackageType);
            account.setAdvanceAddressValidation(IsAdvancedAddressValidation);
            // The One Rate default is wrapped as a DBBoolean, matching the safeBooleanValue read
            // in the conversion.
            account.setDefaultOneRate(
                com.nortetor.cordage.util.dbtypes.DBBoolean.of(IsDefaultFedExOneRate)
            );
            // The SmartPost hub id and the endorsement string are passed through unchanged; the
            // endorsement is the text chosen from AncillaryEndorsements or read in the conversion.
            account.setSmartPostHubId(SmartPostHubID);
            account.setSmartPostAncillaryEndorsement(AncillaryEndorsement);
            account.setThirdPartyAccount(ThirdPartyAccountNo);
            account.setThirdPartyCountry(ThirdPartyCountry);
            // The billing and test mode flags go back as plain booleans, mirroring
            // isUseThirdPartyBilling and isTestMode.
            account.setUseThirdPartyBilling(IsThirdPartyBilling);
            account.setTestMode(IsEnableTestMode);
        }
    }
}
