/*
 * Exposes the FedEx shipping options of a set of orders to an inspector view as bindable
 * properties, building on InspectorOrderSectionViewModel. Nearly every option is a pair or trio of
 * members: a value property read and written through the base class's GetValue and SetValue under
 * a string key equal to the property name, an Is…Set flag read through IsSet, and, for choice
 * fields, an …Options list drawn from a field description. Setters return early when the new value
 * equals the current one. Otherwise they write the value, clear the matching address Validated
 * flag where there is one, and then raise change notification. Two event handlers re-raise
 * computed properties: item edits to ShipToCountry or ShipType refresh the two enabled flags, and
 * changes to the orders collection refresh every option list. The Fd… properties forward to
 * FedExFieldDescriptions entries, and the generic ones feed GetOptions and IsEnabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;
using CordageOrders = com.nortetor.cordage.orders;

namespace ReadyShipper.UserControls.Inspector.Fedex
{
    /// <summary>
    /// Declares no fields of its own. All per-order state sits behind the base class accessors, so
    /// this class maps property names to keys, adds change notification and wires in the FedEx
    /// field descriptions.
    /// </summary>
    public class FedexOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        #region Constructors

        /// <summary>
        /// Registers only the item-change handler. With no orders collection in hand it attaches no
        /// Orders_CollectionChanged, so on this path the …Options lists are not re-raised when
        /// orders are added or removed.
        /// </summary>
        public FedexOrderOptionsViewModel()
        {
            ItemPropertyChanged += FedexOrderOptionsViewModel_ItemPropertyChanged;
        }

        /// <summary>
        /// The base constructor runs before this body, so both handlers are attached only after
        /// base(orders, issues) returns. Any item or collection change raised during base
        /// construction reaches neither handler.
        /// </summary>
        public FedexOrderOptionsViewModel(BulkObservableCollection<Order> orders,
                                          ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
            ItemPropertyChanged += FedexOrderOptionsViewModel_ItemPropertyChanged;
            // Only this constructor listens to the orders collection itself. Edits to properties
            // of individual orders arrive through ItemPropertyChanged instead.
            orders.CollectionChanged += Orders_CollectionChanged;
        }

        /// <summary>
        /// Both …IsEnabled properties are computed on every read rather than stored, so a bound
        /// view re-reads them only when told to. This handler maps item property names to the
        /// computed properties that must be re-raised. A ShipToCountry change affects both flags,
        /// while a ShipType change affects only the freight flag. The names are compared as exact
        /// strings, so renaming either the item property or the computed property stops the refresh
        /// without any compile error.
        /// </summary>
        void FedexOrderOptionsViewModel_ItemPropertyChanged(object sender, string propertyName)
        {
            if (propertyName == "ShipToCountry")
            {
                OnPropertyChanged("FedExInternationalIsEnabled");
                OnPropertyChanged("FedExInternationalFreightIsEnabled");
            }
            else if (propertyName == "ShipType")
            {
                // A ShipType change leaves FedExInternationalIsEnabled as it is; only the freight
                // flag is raised again.
                OnPropertyChanged("FedExInternationalFreightIsEnabled");
            }
        }

        /// <summary>
        /// Raises a change for each of the thirteen …Options properties. Each one is recomputed
        /// through GetOptions on read, and a bound dropdown would otherwise keep showing its old
        /// list. The event arguments are ignored, so adds, removes, moves and resets all take this
        /// same path. Each string must match a property name exactly, so a newly added options
        /// property needs its name added here as well.
        /// </summary>
        private void Orders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Invalidate the available dropdown values for this SP

            OnPropertyChanged("FedExReferenceTypeOptions");
            OnPropertyChanged("FedExDropOffTypeOptions");
            OnPropertyChanged("FedExShippingChargesPayorOptions");
            OnPropertyChanged("FedExCODRecipientTaxIDTypeOptions");
            OnPropertyChanged("FedExInternationalBrokerTaxIDTypeOptions");
            OnPropertyChanged("FedExInternationalShipperTaxIDTypeOptions");
            OnPropertyChanged("FedExInternationalRecipientTaxIDTypeOptions");
            OnPropertyChanged("FedExInternationalRecipientCustomsIDTypeOptions");
            OnPropertyChanged("FedExInternationalImporterTaxIDTypeOptions");
            OnPropertyChanged("FedExInternationalDutiesPayorOptions");
            OnPropertyChanged("FedExInternationalCommercialInvoiceContentTypeOptions");
            OnPropertyChanged("FedExInternationalCommercialInvoiceTermsOfSaleOptions");
            OnPropertyChanged("FedExInternationalB13AFormFillingOptionOptions");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Shows the string setter pattern used throughout this class. It first compares with the
        /// current value using an ordinal comparison, so "Sender" and "sender" count as different
        /// and a case-only edit is written. A null compared with null returns early, but null
        /// compared with "" does not, so a field going from null to an empty box is still written
        /// and notified. Skipping equal values avoids a redundant write and notification when a
        /// two-way binding pushes back the value it has just read.
        /// </summary>
        public string FedExReferenceType
        {
            get { return GetValue<string>("FedExReferenceType"); }
            set { if (String.Equals(FedExReferenceType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExReferenceType"); OnPropertyChanged(); }
        }

        /// <summary>
        /// Read-only companion flag. The key passed to IsSet is this flag property's own name, not
        /// the value's key, and the type argument follows the value's type: string here, bool? for
        /// the boolean options, and NativeDBInt or DateTime? where those are stored.
        /// </summary>
        public bool IsFedExReferenceTypeSet
        {
            get { return IsSet<string>("IsFedExReferenceTypeSet"); }
        }

        /// <summary>
        /// Built on every read from FdReferenceType through GetOptions, with no caching here. This
        /// is why Orders_CollectionChanged raises a change for this name rather than rebuilding a
        /// list itself.
        /// </summary>
        public IEnumerable<string> FedExReferenceTypeOptions
        {
            get { return GetOptions(FdReferenceType); }
        }

        /// <summary>
        /// A plain string with no …Options list, unlike FedExReferenceType above it. The two values
        /// are stored under separate keys and changing one never touches the other.
        /// </summary>
        public string FedExReferenceValue
        {
            get { return GetValue<string>("FedExReferenceValue"); }
            set { if (String.Equals(FedExReferenceValue, value, StringComparison.Ordinal)) return; SetValue(value, "FedExReferenceValue"); OnPropertyChanged(); }
        }

        public bool IsFedExReferenceValueSet
        {
            get { return IsSet<string>("IsFedExReferenceValueSet"); }
        }

        public string FedExDropOffType
        {
            get { return GetValue<string>("FedExDropOffType"); }
            set { if (String.Equals(FedExDropOffType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExDropOffType"); OnPropertyChanged(); }
        }

        /// <summary>
        /// Uses the same GetOptions path as the reference type list. It is placed before its Is…Set
        /// flag, unlike the reference type members, and that order has no effect on behaviour.
        /// </summary>
        public IEnumerable<string> FedExDropOffTypeOptions
        {
            get { return GetOptions(FdDropOffType); }
        }

        public bool IsFedExDropOffTypeSet
        {
            get { return IsSet<string>("IsFedExDropOffTypeSet"); }
        }

        /// <summary>
        /// A choice field whose list comes from FdShippingChargesPayor. The setter stores only the
        /// chosen string and does not check that it appears in FedExShippingChargesPayorOptions.
        /// </summary>
        public string FedExShippingChargesPayor
        {
            get { return GetValue<string>("FedExShippingChargesPayor"); }
            set { if (String.Equals(FedExShippingChargesPayor, value, StringComparison.Ordinal)) return; SetValue(value, "FedExShippingChargesPayor"); OnPropertyChanged(); }
        }

        public IEnumerable<string> FedExShippingChargesPayorOptions
        {
            get { return GetOptions(FdShippingChargesPayor); }
        }

        public bool IsFedExShippingChargesPayorSet
        {
            get { return IsSet<string>("IsFedExShippingChargesPayorSet"); }
        }

        /// <summary>
        /// A plain account string. Like every field outside the three address groups further down,
        /// it writes only its own key and clears no Validated flag.
        /// </summary>
        public string FedExRecipientAccountNumber
        {
            get { return GetValue<string>("FedExRecipientAccountNumber"); }
            set { if (String.Equals(FedExRecipientAccountNumber, value, StringComparison.Ordinal)) return; SetValue(value, "FedExRecipientAccountNumber"); OnPropertyChanged(); }
        }

        public bool IsFedExRecipientAccountNumberSet
        {
            get { return IsSet<string>("IsFedExRecipientAccountNumberSet"); }
        }

        /// <summary>
        /// The COD recipient tax ID and its type are stored separately. Changing the type does not
        /// clear or reformat the ID, and changing the ID does not touch the type.
        /// </summary>
        public string FedExCODRecipientTaxID
        {
            get { return GetValue<string>("FedExCODRecipientTaxID"); }
            set { if (String.Equals(FedExCODRecipientTaxID, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientTaxID"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientTaxIDSet
        {
            get { return IsSet<string>("IsFedExCODRecipientTaxIDSet"); }
        }

        public string FedExCODRecipientTaxIDType
        {
            get { return GetValue<string>("FedExCODRecipientTaxIDType"); }
            set { if (String.Equals(FedExCODRecipientTaxIDType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientTaxIDType"); OnPropertyChanged(); }
        }

        /// <summary>
        /// Drawn from FdCODRecipientTaxIDType, one of the thirteen lists raised again when the
        /// orders collection changes.
        /// </summary>
        public IEnumerable<string> FedExCODRecipientTaxIDTypeOptions
        {
            get { return GetOptions(FdCODRecipientTaxIDType); }
        }

        public bool IsFedExCODRecipientTaxIDTypeSet
        {
            get { return IsSet<string>("IsFedExCODRecipientTaxIDTypeSet"); }
        }

        /// <summary>
        /// Shows the boolean setter pattern. It compares with == against GetValue&lt;bool&gt; and,
        /// when the value differs, writes and notifies. The matching flag below calls IsSet with
        /// bool? rather than bool, and every boolean option in the class keeps that same pairing.
        /// </summary>
        public bool FedExAlcohol
        {
            get { return GetValue<bool>("FedExAlcohol"); }
            set { if (FedExAlcohol == value) return; SetValue(value, "FedExAlcohol"); OnPropertyChanged(); }
        }

        public bool IsFedExAlcoholSet
        {
            get { return IsSet<bool?>("IsFedExAlcoholSet"); }
        }

        /// <summary>
        /// The three dangerous goods flags are stored independently. Turning FedExDangerousGoods
        /// off does not clear FedExDangerousGoodsAccessible or
        /// FedExDangerousGoodsCargoAircraftOnly, so their stored values survive until they are set
        /// again.
        /// </summary>
        public bool FedExDangerousGoods
        {
            get { return GetValue<bool>("FedExDangerousGoods"); }
            set { if (FedExDangerousGoods == value) return; SetValue(value, "FedExDangerousGoods"); OnPropertyChanged(); }
        }

        public bool IsFedExDangerousGoodsSet
        {
            get { return IsSet<bool?>("IsFedExDangerousGoodsSet"); }
        }

        public bool FedExDangerousGoodsAccessible
        {
            get { return GetValue<bool>("FedExDangerousGoodsAccessible"); }
            set { if (FedExDangerousGoodsAccessible == value) return; SetValue(value, "FedExDangerousGoodsAccessible"); OnPropertyChanged(); }
        }

        public bool IsFedExDangerousGoodsAccessibleSet
        {
            get { return IsSet<bool?>("IsFedExDangerousGoodsAccessibleSet"); }
        }

        public bool FedExDangerousGoodsCargoAircraftOnly
        {
            get { return GetValue<bool>("FedExDangerousGoodsCargoAircraftOnly"); }
            set { if (FedExDangerousGoodsCargoAircraftOnly == value) return; SetValue(value, "FedExDangerousGoodsCargoAircraftOnly"); OnPropertyChanged(); }
        }

        public bool IsFedExDangerousGoodsCargoAircraftOnlySet
        {
            get { return IsSet<bool?>("IsFedExDangerousGoodsCargoAircraftOnlySet"); }
        }

        /// <summary>
        /// Toggling the hold flag leaves the hold-location fields below as they are. Each of those
        /// fields is stored and notified on its own.
        /// </summary>
        public bool FedExHoldAtFedexLocation
        {
            get { return GetValue<bool>("FedExHoldAtFedexLocation"); }
            set { if (FedExHoldAtFedexLocation == value) return; SetValue(value, "FedExHoldAtFedexLocation"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationSet
        {
            get { return IsSet<bool?>("IsFedExHoldAtFedexLocationSet"); }
        }

        /// <summary>
        /// The hold-location address fields write only their own value. Unlike the broker, importer
        /// and COD recipient groups, none of them clears a Validated flag when edited.
        /// </summary>
        public string FedExHoldAtFedexLocationCompany
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationCompany"); }
            set { if (String.Equals(FedExHoldAtFedexLocationCompany, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationCompany"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationCompanySet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationCompanySet"); }
        }

        public string FedExHoldAtFedexLocationNameFirst
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationNameFirst"); }
            set { if (String.Equals(FedExHoldAtFedexLocationNameFirst, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationNameFirst"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationNameFirstSet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationNameFirstSet"); }
        }

        public string FedExHoldAtFedexLocationNameLast
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationNameLast"); }
            set { if (String.Equals(FedExHoldAtFedexLocationNameLast, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationNameLast"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationNameLastSet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationNameLastSet"); }
        }

        /// <summary>
        /// The contact phone and the location phone further down are two distinct keys. Editing one
        /// never changes the other.
        /// </summary>
        public string FedExHoldAtFedexLocationContactPhone
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationContactPhone"); }
            set { if (String.Equals(FedExHoldAtFedexLocationContactPhone, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationContactPhone"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationContactPhoneSet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationContactPhoneSet"); }
        }

        public string FedExHoldAtFedexLocationAddress
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationAddress"); }
            set { if (String.Equals(FedExHoldAtFedexLocationAddress, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationAddress"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationAddressSet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationAddressSet"); }
        }

        public string FedExHoldAtFedexLocationCity
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationCity"); }
            set { if (String.Equals(FedExHoldAtFedexLocationCity, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationCity"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationCitySet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationCitySet"); }
        }

        public string FedExHoldAtFedexLocationState
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationState"); }
            set { if (String.Equals(FedExHoldAtFedexLocationState, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationState"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationStateSet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationStateSet"); }
        }

        public string FedExHoldAtFedexLocationZip
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationZip"); }
            set { if (String.Equals(FedExHoldAtFedexLocationZip, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationZip"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationZipSet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationZipSet"); }
        }

        public string FedExHoldAtFedexLocationCountry
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationCountry"); }
            set { if (String.Equals(FedExHoldAtFedexLocationCountry, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationCountry"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationCountrySet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationCountrySet"); }
        }

        public string FedExHoldAtFedexLocationLocationPhone
        {
            get { return GetValue<string>("FedExHoldAtFedexLocationLocationPhone"); }
            set { if (String.Equals(FedExHoldAtFedexLocationLocationPhone, value, StringComparison.Ordinal)) return; SetValue(value, "FedExHoldAtFedexLocationLocationPhone"); OnPropertyChanged(); }
        }

        public bool IsFedExHoldAtFedexLocationLocationPhoneSet
        {
            get { return IsSet<string>("IsFedExHoldAtFedexLocationLocationPhoneSet"); }
        }

        /// <summary>
        /// Inside delivery is a standalone boolean; no other property in this class reads or resets
        /// it.
        /// </summary>
        public bool FedExInsideDelivery
        {
            get { return GetValue<bool>("FedExInsideDelivery"); }
            set { if (FedExInsideDelivery == value) return; SetValue(value, "FedExInsideDelivery"); OnPropertyChanged(); }
        }

        public bool IsFedExInsideDeliverySet
        {
            get { return IsSet<bool?>("IsFedExInsideDeliverySet"); }
        }

        /// <summary>
        /// Computed rather than stored. It is true only when FdInternational reports enabled for
        /// every order, as worked out in IsEnabled at the end of the class. It has no setter and no
        /// Is…Set flag, and the view learns of changes only through the ShipToCountry branch of the
        /// item handler.
        /// </summary>
        public bool FedExInternationalIsEnabled
        {
            get { return IsEnabled(FdInternational); }
        }

        /// <summary>
        /// The broker flag is independent of the broker address fields. Turning it off leaves the
        /// address, account and tax ID values stored.
        /// </summary>
        public bool FedExInternationalBroker
        {
            get { return GetValue<bool>("FedExInternationalBroker"); }
            set { if (FedExInternationalBroker == value) return; SetValue(value, "FedExInternationalBroker"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerSet
        {
            get { return IsSet<bool?>("IsFedExInternationalBrokerSet"); }
        }

        /// <summary>
        /// Editing the broker's company, address lines, city, state, zip, country, phone, email or
        /// residential flag also writes false under FedExInternationalBrokerAddressValidated before
        /// notifying. For example, changing the city from "A" to "B" stores "B", stores false as
        /// the validated value, then raises the change. Entering "A" again while it is current
        /// returns early and leaves the flag untouched. Only the edited property's change is raised
        /// here, not one for the validated key.
        /// </summary>
        public string FedExInternationalBrokerAddressCompany
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressCompany"); }
            set { if (String.Equals(FedExInternationalBrokerAddressCompany, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressCompany"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressCompanySet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressCompanySet"); }
        }

        /// <summary>
        /// The broker's first and last name are the only broker address fields that do not clear
        /// FedExInternationalBrokerAddressValidated.
        /// </summary>
        public string FedExInternationalBrokerAddressNameFirst
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressNameFirst"); }
            set { if (String.Equals(FedExInternationalBrokerAddressNameFirst, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressNameFirst"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressNameFirstSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressNameFirstSet"); }
        }

        public string FedExInternationalBrokerAddressNameLast
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressNameLast"); }
            set { if (String.Equals(FedExInternationalBrokerAddressNameLast, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressNameLast"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressNameLastSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressNameLastSet"); }
        }

        public string FedExInternationalBrokerAddressAddress1
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressAddress1"); }
            set { if (String.Equals(FedExInternationalBrokerAddressAddress1, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressAddress1"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressAddress1Set
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressAddress1Set"); }
        }

        /// <summary>
        /// The second address line clears the validated value as well, even when it changes from
        /// null to "".
        /// </summary>
        public string FedExInternationalBrokerAddressAddress2
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressAddress2"); }
            set { if (String.Equals(FedExInternationalBrokerAddressAddress2, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressAddress2"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressAddress2Set
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressAddress2Set"); }
        }

        public string FedExInternationalBrokerAddressCity
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressCity"); }
            set { if (String.Equals(FedExInternationalBrokerAddressCity, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressCity"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressCitySet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressCitySet"); }
        }

        public string FedExInternationalBrokerAddressState
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressState"); }
            set { if (String.Equals(FedExInternationalBrokerAddressState, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressState"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressStateSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressStateSet"); }
        }

        public string FedExInternationalBrokerAddressZip
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressZip"); }
            set { if (String.Equals(FedExInternationalBrokerAddressZip, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressZip"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressZipSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressZipSet"); }
        }

        public string FedExInternationalBrokerAddressCountry
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressCountry"); }
            set { if (String.Equals(FedExInternationalBrokerAddressCountry, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressCountry"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressCountrySet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressCountrySet"); }
        }

        public string FedExInternationalBrokerAddressPhone
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressPhone"); }
            set { if (String.Equals(FedExInternationalBrokerAddressPhone, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressPhone"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressPhoneSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressPhoneSet"); }
        }

        public string FedExInternationalBrokerAddressEmail
        {
            get { return GetValue<string>("FedExInternationalBrokerAddressEmail"); }
            set { if (String.Equals(FedExInternationalBrokerAddressEmail, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAddressEmail"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressEmailSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAddressEmailSet"); }
        }

        /// <summary>
        /// The boolean residential flag is part of the validated group too. Flipping it marks the
        /// broker address unvalidated just like a text edit does.
        /// </summary>
        public bool FedExInternationalBrokerAddressResidential
        {
            get { return GetValue<bool>("FedExInternationalBrokerAddressResidential"); }
            set { if (FedExInternationalBrokerAddressResidential == value) return; SetValue(value, "FedExInternationalBrokerAddressResidential"); SetValue(false, "FedExInternationalBrokerAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAddressResidentialSet
        {
            get { return IsSet<bool?>("IsFedExInternationalBrokerAddressResidentialSet"); }
        }

        /// <summary>
        /// The importer address follows the broker's pattern but uses its own key,
        /// FedExInternationalImporterAddressValidated. An importer edit never affects the broker's
        /// validated value, and a broker edit never affects the importer's.
        /// </summary>
        public string FedExInternationalImporterAddressCompany
        {
            get { return GetValue<string>("FedExInternationalImporterAddressCompany"); }
            set { if (String.Equals(FedExInternationalImporterAddressCompany, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressCompany"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressCompanySet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressCompanySet"); }
        }

        /// <summary>
        /// As with the broker, the importer's first and last name are left out of the validated
        /// group.
        /// </summary>
        public string FedExInternationalImporterAddressNameFirst
        {
            get { return GetValue<string>("FedExInternationalImporterAddressNameFirst"); }
            set { if (String.Equals(FedExInternationalImporterAddressNameFirst, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressNameFirst"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressNameFirstSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressNameFirstSet"); }
        }

        public string FedExInternationalImporterAddressNameLast
        {
            get { return GetValue<string>("FedExInternationalImporterAddressNameLast"); }
            set { if (String.Equals(FedExInternationalImporterAddressNameLast, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressNameLast"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressNameLastSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressNameLastSet"); }
        }

        public string FedExInternationalImporterAddressAddress1
        {
            get { return GetValue<string>("FedExInternationalImporterAddressAddress1"); }
            set { if (String.Equals(FedExInternationalImporterAddressAddress1, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressAddress1"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressAddress1Set
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressAddress1Set"); }
        }

        public string FedExInternationalImporterAddressAddress2
        {
            get { return GetValue<string>("FedExInternationalImporterAddressAddress2"); }
            set { if (String.Equals(FedExInternationalImporterAddressAddress2, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressAddress2"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressAddress2Set
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressAddress2Set"); }
        }

        public string FedExInternationalImporterAddressCity
        {
            get { return GetValue<string>("FedExInternationalImporterAddressCity"); }
            set { if (String.Equals(FedExInternationalImporterAddressCity, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressCity"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressCitySet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressCitySet"); }
        }

        public string FedExInternationalImporterAddressState
        {
            get { return GetValue<string>("FedExInternationalImporterAddressState"); }
            set { if (String.Equals(FedExInternationalImporterAddressState, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressState"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressStateSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressStateSet"); }
        }

        public string FedExInternationalImporterAddressZip
        {
            get { return GetValue<string>("FedExInternationalImporterAddressZip"); }
            set { if (String.Equals(FedExInternationalImporterAddressZip, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressZip"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressZipSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressZipSet"); }
        }

        public string FedExInternationalImporterAddressCountry
        {
            get { return GetValue<string>("FedExInternationalImporterAddressCountry"); }
            set { if (String.Equals(FedExInternationalImporterAddressCountry, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressCountry"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressCountrySet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressCountrySet"); }
        }

        public string FedExInternationalImporterAddressPhone
        {
            get { return GetValue<string>("FedExInternationalImporterAddressPhone"); }
            set { if (String.Equals(FedExInternationalImporterAddressPhone, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressPhone"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressPhoneSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressPhoneSet"); }
        }

        public string FedExInternationalImporterAddressEmail
        {
            get { return GetValue<string>("FedExInternationalImporterAddressEmail"); }
            set { if (String.Equals(FedExInternationalImporterAddressEmail, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAddressEmail"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressEmailSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAddressEmailSet"); }
        }

        /// <summary>
        /// The importer's residential flag also clears the importer validated value when it
        /// changes.
        /// </summary>
        public bool FedExInternationalImporterAddressResidential
        {
            get { return GetValue<bool>("FedExInternationalImporterAddressResidential"); }
            set { if (FedExInternationalImporterAddressResidential == value) return; SetValue(value, "FedExInternationalImporterAddressResidential"); SetValue(false, "FedExInternationalImporterAddressValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAddressResidentialSet
        {
            get { return IsSet<bool?>("IsFedExInternationalImporterAddressResidentialSet"); }
        }

        /// <summary>
        /// The COD recipient address resets FedExCODRecipientValidated on edits to company, address
        /// lines, city, state, zip, country, phone and email. This group has no residential flag.
        /// </summary>
        public string FedExCODRecipientCompany
        {
            get { return GetValue<string>("FedExCODRecipientCompany"); }
            set { if (String.Equals(FedExCODRecipientCompany, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientCompany"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientCompanySet
        {
            get { return IsSet<string>("IsFedExCODRecipientCompanySet"); }
        }

        /// <summary>
        /// The COD recipient's first and last name write only themselves and leave
        /// FedExCODRecipientValidated as it is.
        /// </summary>
        public string FedExCODRecipientNameFirst
        {
            get { return GetValue<string>("FedExCODRecipientNameFirst"); }
            set { if (String.Equals(FedExCODRecipientNameFirst, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientNameFirst"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientNameFirstSet
        {
            get { return IsSet<string>("IsFedExCODRecipientNameFirstSet"); }
        }

        public string FedExCODRecipientNameLast
        {
            get { return GetValue<string>("FedExCODRecipientNameLast"); }
            set { if (String.Equals(FedExCODRecipientNameLast, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientNameLast"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientNameLastSet
        {
            get { return IsSet<string>("IsFedExCODRecipientNameLastSet"); }
        }

        public string FedExCODRecipientAddress1
        {
            get { return GetValue<string>("FedExCODRecipientAddress1"); }
            set { if (String.Equals(FedExCODRecipientAddress1, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientAddress1"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientAddress1Set
        {
            get { return IsSet<string>("IsFedExCODRecipientAddress1Set"); }
        }

        public string FedExCODRecipientAddress2
        {
            get { return GetValue<string>("FedExCODRecipientAddress2"); }
            set { if (String.Equals(FedExCODRecipientAddress2, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientAddress2"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientAddress2Set
        {
            get { return IsSet<string>("IsFedExCODRecipientAddress2Set"); }
        }

        public string FedExCODRecipientCity
        {
            get { return GetValue<string>("FedExCODRecipientCity"); }
            set { if (String.Equals(FedExCODRecipientCity, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientCity"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientCitySet
        {
            get { return IsSet<string>("IsFedExCODRecipientCitySet"); }
        }

        public string FedExCODRecipientState
        {
            get { return GetValue<string>("FedExCODRecipientState"); }
            set { if (String.Equals(FedExCODRecipientState, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientState"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientStateSet
        {
            get { return IsSet<string>("IsFedExCODRecipientStateSet"); }
        }

        public string FedExCODRecipientZip
        {
            get { return GetValue<string>("FedExCODRecipientZip"); }
            set { if (String.Equals(FedExCODRecipientZip, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientZip"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientZipSet
        {
            get { return IsSet<string>("IsFedExCODRecipientZipSet"); }
        }

        public string FedExCODRecipientCountry
        {
            get { return GetValue<string>("FedExCODRecipientCountry"); }
            set { if (String.Equals(FedExCODRecipientCountry, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientCountry"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientCountrySet
        {
            get { return IsSet<string>("IsFedExCODRecipientCountrySet"); }
        }

        public string FedExCODRecipientPhone
        {
            get { return GetValue<string>("FedExCODRecipientPhone"); }
            set { if (String.Equals(FedExCODRecipientPhone, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientPhone"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientPhoneSet
        {
            get { return IsSet<string>("IsFedExCODRecipientPhoneSet"); }
        }

        public string FedExCODRecipientEmail
        {
            get { return GetValue<string>("FedExCODRecipientEmail"); }
            set { if (String.Equals(FedExCODRecipientEmail, value, StringComparison.Ordinal)) return; SetValue(value, "FedExCODRecipientEmail"); SetValue(false, "FedExCODRecipientValidated"); OnPropertyChanged(); }
        }

        public bool IsFedExCODRecipientEmailSet
        {
            get { return IsSet<string>("IsFedExCODRecipientEmailSet"); }
        }

        /// <summary>
        /// The broker account number and the tax ID fields sit outside the broker address group.
        /// Editing them does not clear FedExInternationalBrokerAddressValidated.
        /// </summary>
        public string FedExInternationalBrokerAccountNumber
        {
            get { return GetValue<string>("FedExInternationalBrokerAccountNumber"); }
            set { if (String.Equals(FedExInternationalBrokerAccountNumber, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerAccountNumber"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerAccountNumberSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerAccountNumberSet"); }
        }

        public string FedExInternationalBrokerTaxID
        {
            get { return GetValue<string>("FedExInternationalBrokerTaxID"); }
            set { if (String.Equals(FedExInternationalBrokerTaxID, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerTaxID"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalBrokerTaxIDSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerTaxIDSet"); }
        }

        public string FedExInternationalBrokerTaxIDType
        {
            get { return GetValue<string>("FedExInternationalBrokerTaxIDType"); }
            set { if (String.Equals(FedExInternationalBrokerTaxIDType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalBrokerTaxIDType"); OnPropertyChanged(); }
        }

        /// <summary>
        /// Drawn from FdInternationalBrokerTaxIDType, a generic field description, because
        /// GetOptions is handed the order-typed description.
        /// </summary>
        public IEnumerable<string> FedExInternationalBrokerTaxIDTypeOptions
        {
            get { return GetOptions(FdInternationalBrokerTaxIDType); }
        }

        public bool IsFedExInternationalBrokerTaxIDTypeSet
        {
            get { return IsSet<string>("IsFedExInternationalBrokerTaxIDTypeSet"); }
        }

        /// <summary>
        /// The shipper, recipient and importer tax IDs each pair a free string with a type string
        /// that has its own options list. The ID and its type are never kept in step by this class.
        /// </summary>
        public string FedExInternationalShipperTaxID
        {
            get { return GetValue<string>("FedExInternationalShipperTaxID"); }
            set { if (String.Equals(FedExInternationalShipperTaxID, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalShipperTaxID"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalShipperTaxIDSet
        {
            get { return IsSet<string>("IsFedExInternationalShipperTaxIDSet"); }
        }

        public string FedExInternationalShipperTaxIDType
        {
            get { return GetValue<string>("FedExInternationalShipperTaxIDType"); }
            set { if (String.Equals(FedExInternationalShipperTaxIDType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalShipperTaxIDType"); OnPropertyChanged(); }
        }

        public IEnumerable<string> FedExInternationalShipperTaxIDTypeOptions
        {
            get { return GetOptions(FdInternationalShipperTaxIDType); }
        }

        public bool IsFedExInternationalShipperTaxIDTypeSet
        {
            get { return IsSet<string>("IsFedExInternationalShipperTaxIDTypeSet"); }
        }

        public string FedExInternationalRecipientTaxID
        {
            get { return GetValue<string>("FedExInternationalRecipientTaxID"); }
            set { if (String.Equals(FedExInternationalRecipientTaxID, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalRecipientTaxID"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalRecipientTaxIDSet
        {
            get { return IsSet<string>("IsFedExInternationalRecipientTaxIDSet"); }
        }

        public string FedExInternationalRecipientTaxIDType
        {
            get { return GetValue<string>("FedExInternationalRecipientTaxIDType"); }
            set { if (String.Equals(FedExInternationalRecipientTaxIDType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalRecipientTaxIDType"); OnPropertyChanged(); }
        }

        public IEnumerable<string> FedExInternationalRecipientTaxIDTypeOptions
        {
            get { return GetOptions(FdInternationalRecipientTaxIDType); }
        }

        public bool IsFedExInternationalRecipientTaxIDTypeSet
        {
            get { return IsSet<string>("IsFedExInternationalRecipientTaxIDTypeSet"); }
        }

        /// <summary>
        /// The customs ID type is declared before the customs ID, the reverse of the tax ID pairs;
        /// the order has no effect on behaviour.
        /// </summary>
        public string FedExInternationalRecipientCustomsIDType
        {
            get { return GetValue<string>("FedExInternationalRecipientCustomsIDType"); }
            set { if (String.Equals(FedExInternationalRecipientCustomsIDType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalRecipientCustomsIDType"); OnPropertyChanged(); }
        }

        public IEnumerable<string> FedExInternationalRecipientCustomsIDTypeOptions
        {
            get { return GetOptions(FdInternationalRecipientCustomsIDType); }
        }

        public bool IsFedExInternationalRecipientCustomsIDTypeSet
        {
            get { return IsSet<string>("IsFedExInternationalRecipientCustomsIDTypeSet"); }
        }

        public string FedExInternationalRecipientCustomsID
        {
            get { return GetValue<string>("FedExInternationalRecipientCustomsID"); }
            set { if (String.Equals(FedExInternationalRecipientCustomsID, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalRecipientCustomsID"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalRecipientCustomsIDSet
        {
            get { return IsSet<string>("IsFedExInternationalRecipientCustomsIDSet"); }
        }

        /// <summary>
        /// The importer account number and tax ID do not touch
        /// FedExInternationalImporterAddressValidated, just as the broker account and tax ID leave
        /// the broker's validated value alone.
        /// </summary>
        public string FedExInternationalImporterAccountNumber
        {
            get { return GetValue<string>("FedExInternationalImporterAccountNumber"); }
            set { if (String.Equals(FedExInternationalImporterAccountNumber, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterAccountNumber"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterAccountNumberSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterAccountNumberSet"); }
        }

        public string FedExInternationalImporterTaxID
        {
            get { return GetValue<string>("FedExInternationalImporterTaxID"); }
            set { if (String.Equals(FedExInternationalImporterTaxID, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterTaxID"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalImporterTaxIDSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterTaxIDSet"); }
        }

        public string FedExInternationalImporterTaxIDType
        {
            get { return GetValue<string>("FedExInternationalImporterTaxIDType"); }
            set { if (String.Equals(FedExInternationalImporterTaxIDType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalImporterTaxIDType"); OnPropertyChanged(); }
        }

        public IEnumerable<string> FedExInternationalImporterTaxIDTypeOptions
        {
            get { return GetOptions(FdInternationalImporterTaxIDType); }
        }

        public bool IsFedExInternationalImporterTaxIDTypeSet
        {
            get { return IsSet<string>("IsFedExInternationalImporterTaxIDTypeSet"); }
        }

        /// <summary>
        /// Duties payor is a choice field drawn from FdInternationalDutiesPayor and refreshed with
        /// the other lists when orders are added or removed.
        /// </summary>
        public string FedExInternationalDutiesPayor
        {
            get { return GetValue<string>("FedExInternationalDutiesPayor"); }
            set { if (String.Equals(FedExInternationalDutiesPayor, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalDutiesPayor"); OnPropertyChanged(); }
        }

        public IEnumerable<string> FedExInternationalDutiesPayorOptions
        {
            get { return GetOptions(FdInternationalDutiesPayor); }
        }

        public bool IsFedExInternationalDutiesPayorSet
        {
            get { return IsSet<string>("IsFedExInternationalDutiesPayorSet"); }
        }

        /// <summary>
        /// Computed like FedExInternationalIsEnabled, but through FdInternationalFreight. It is
        /// raised again when an order's ShipToCountry or ShipType changes.
        /// </summary>
        public bool FedExInternationalFreightIsEnabled
        {
            get { return IsEnabled(FdInternationalFreight); }
        }

        /// <summary>
        /// The packing list flag is stored regardless of whether FedExInternationalFreightIsEnabled
        /// is currently true; the setter does not consult that flag.
        /// </summary>
        public bool FedExInternationalFreightPackingListEnclosed
        {
            get { return GetValue<bool>("FedExInternationalFreightPackingListEnclosed"); }
            set { if (FedExInternationalFreightPackingListEnclosed == value) return; SetValue(value, "FedExInternationalFreightPackingListEnclosed"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalFreightPackingListEnclosedSet
        {
            get { return IsSet<bool?>("IsFedExInternationalFreightPackingListEnclosedSet"); }
        }

        /// <summary>
        /// Exposes a NativeDBInt as a string for binding. The getter uses ?. so an unset value
        /// reads as null, not as a string. The setter compares in string form before converting, so
        /// if the stored value reads back as "5", entering "5" returns early. Entering "05" is
        /// ordinally different and gets written through new NativeDBInt(value); what that holds
        /// afterwards depends on NativeDBInt.
        /// </summary>
        public string FedExInternationalFreightShippersLoadAndCount
        {
            get { return GetValue<NativeDBInt>("FedExInternationalFreightShippersLoadAndCount")?.ToString(); }
            set { if (string.Equals(FedExInternationalFreightShippersLoadAndCount, value, StringComparison.Ordinal)) return; SetValue(new NativeDBInt(value), "FedExInternationalFreightShippersLoadAndCount"); OnPropertyChanged(); }
        }

        /// <summary>
        /// The type argument here is NativeDBInt, the stored type, not the string type that the
        /// value property exposes.
        /// </summary>
        public bool IsFedExInternationalFreightShippersLoadAndCountSet
        {
            get { return IsSet<NativeDBInt>("IsFedExInternationalFreightShippersLoadAndCountSet"); }
        }

        /// <summary>
        /// The booking confirmation number is a plain string with no link to the freight enabled
        /// flag or to the load-and-count value.
        /// </summary>
        public string FedExInternationalFreightBookingConfirmationNumber
        {
            get { return GetValue<string>("FedExInternationalFreightBookingConfirmationNumber"); }
            set { if (String.Equals(FedExInternationalFreightBookingConfirmationNumber, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalFreightBookingConfirmationNumber"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalFreightBookingConfirmationNumberSet
        {
            get { return IsSet<string>("IsFedExInternationalFreightBookingConfirmationNumberSet"); }
        }

        /// <summary>
        /// Charges are kept as entered strings, not numbers. Comparison is ordinal, so "10" and
        /// "10.00" count as different values and switching between them writes and notifies.
        /// </summary>
        public string FedExInternationalInsuranceCharges
        {
            get { return GetValue<string>("FedExInternationalInsuranceCharges"); }
            set { if (String.Equals(FedExInternationalInsuranceCharges, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalInsuranceCharges"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalInsuranceChargesSet
        {
            get { return IsSet<string>("IsFedExInternationalInsuranceChargesSet"); }
        }

        /// <summary>
        /// Turning the commercial invoice flag off leaves its content type, terms of sale and
        /// charge strings stored.
        /// </summary>
        public bool FedExInternationalCommercialInvoice
        {
            get { return GetValue<bool>("FedExInternationalCommercialInvoice"); }
            set { if (FedExInternationalCommercialInvoice == value) return; SetValue(value, "FedExInternationalCommercialInvoice"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalCommercialInvoiceSet
        {
            get { return IsSet<bool?>("IsFedExInternationalCommercialInvoiceSet"); }
        }

        public string FedExInternationalCommercialInvoiceContentType
        {
            get { return GetValue<string>("FedExInternationalCommercialInvoiceContentType"); }
            set { if (String.Equals(FedExInternationalCommercialInvoiceContentType, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalCommercialInvoiceContentType"); OnPropertyChanged(); }
        }

        /// <summary>
        /// Drawn from FdInternationalCommercialInvoiceContentType; the terms of sale list below
        /// uses its own description, and both are among the lists raised again on collection
        /// change.
        /// </summary>
        public IEnumerable<string> FedExInternationalCommercialInvoiceContentTypeOptions
        {
            get { return GetOptions(FdInternationalCommercialInvoiceContentType); }
        }

        public bool IsFedExInternationalCommercialInvoiceContentTypeSet
        {
            get { return IsSet<string>("IsFedExInternationalCommercialInvoiceContentTypeSet"); }
        }

        public string FedExInternationalCommercialInvoiceTermsOfSale
        {
            get { return GetValue<string>("FedExInternationalCommercialInvoiceTermsOfSale"); }
            set { if (String.Equals(FedExInternationalCommercialInvoiceTermsOfSale, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalCommercialInvoiceTermsOfSale"); OnPropertyChanged(); }
        }

        public IEnumerable<string> FedExInternationalCommercialInvoiceTermsOfSaleOptions
        {
            get { return GetOptions(FdInternationalCommercialInvoiceTermsOfSale); }
        }

        public bool IsFedExInternationalCommercialInvoiceTermsOfSaleSet
        {
            get { return IsSet<string>("IsFedExInternationalCommercialInvoiceTermsOfSaleSet"); }
        }

        /// <summary>
        /// The freight charge and the taxes/misc charge follow the same string handling as the
        /// insurance charges, with no parsing or range check here.
        /// </summary>
        public string FedExInternationalCommercialInvoiceFreightCharge
        {
            get { return GetValue<string>("FedExInternationalCommercialInvoiceFreightCharge"); }
            set { if (String.Equals(FedExInternationalCommercialInvoiceFreightCharge, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalCommercialInvoiceFreightCharge"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalCommercialInvoiceFreightChargeSet
        {
            get { return IsSet<string>("IsFedExInternationalCommercialInvoiceFreightChargeSet"); }
        }

        public string FedExInternationalCommercialInvoiceTaxesMiscCharge
        {
            get { return GetValue<string>("FedExInternationalCommercialInvoiceTaxesMiscCharge"); }
            set { if (String.Equals(FedExInternationalCommercialInvoiceTaxesMiscCharge, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalCommercialInvoiceTaxesMiscCharge"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalCommercialInvoiceTaxesMiscChargeSet
        {
            get { return IsSet<string>("IsFedExInternationalCommercialInvoiceTaxesMiscChargeSet"); }
        }

        /// <summary>
        /// A standalone boolean, separate from the general certificate of origin flag further down;
        /// the two are stored under different keys.
        /// </summary>
        public bool FedExInternationalNaftaCertificateOfOrigin
        {
            get { return GetValue<bool>("FedExInternationalNaftaCertificateOfOrigin"); }
            set { if (FedExInternationalNaftaCertificateOfOrigin == value) return; SetValue(value, "FedExInternationalNaftaCertificateOfOrigin"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalNaftaCertificateOfOriginSet
        {
            get { return IsSet<bool?>("IsFedExInternationalNaftaCertificateOfOriginSet"); }
        }

        /// <summary>
        /// The export license flag, number and date are three separate keys. Clearing the flag
        /// leaves the number and date in place.
        /// </summary>
        public bool FedExInternationalExportLicense
        {
            get { return GetValue<bool>("FedExInternationalExportLicense"); }
            set { if (FedExInternationalExportLicense == value) return; SetValue(value, "FedExInternationalExportLicense"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalExportLicenseSet
        {
            get { return IsSet<bool?>("IsFedExInternationalExportLicenseSet"); }
        }

        public string FedExInternationalExportLicenseNumber
        {
            get { return GetValue<string>("FedExInternationalExportLicenseNumber"); }
            set { if (String.Equals(FedExInternationalExportLicenseNumber, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalExportLicenseNumber"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalExportLicenseNumberSet
        {
            get { return IsSet<string>("IsFedExInternationalExportLicenseNumberSet"); }
        }

        /// <summary>
        /// Uses Nullable.Equals, so null against null returns early and null against a date writes.
        /// Two non-null values compare the full DateTime, so the same day with a different time of
        /// day is treated as a change and written.
        /// </summary>
        public DateTime? FedExInternationalExportLicenseDate
        {
            get { return GetValue<DateTime?>("FedExInternationalExportLicenseDate"); }
            set { if (Nullable.Equals(FedExInternationalExportLicenseDate, value)) return; SetValue(value, "FedExInternationalExportLicenseDate"); OnPropertyChanged(); }
        }

        /// <summary>
        /// The type argument is DateTime?, matching the nullable value property.
        /// </summary>
        public bool IsFedExInternationalExportLicenseDateSet
        {
            get { return IsSet<DateTime?>("IsFedExInternationalExportLicenseDateSet"); }
        }

        /// <summary>
        /// The filling option is chosen from FdInternationalB13AFormFillingOption. Changing it does
        /// not clear the statement data or permit number strings that follow.
        /// </summary>
        public string FedExInternationalB13AFormFillingOption
        {
            get { return GetValue<string>("FedExInternationalB13AFormFillingOption"); }
            set { if (String.Equals(FedExInternationalB13AFormFillingOption, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalB13AFormFillingOption"); OnPropertyChanged(); }
        }

        public IEnumerable<string> FedExInternationalB13AFormFillingOptionOptions
        {
            get { return GetOptions(FdInternationalB13AFormFillingOption); }
        }

        public bool IsFedExInternationalB13AFormFillingOptionSet
        {
            get { return IsSet<string>("IsFedExInternationalB13AFormFillingOptionSet"); }
        }

        /// <summary>
        /// The statement data and permit number are plain strings stored under their own keys,
        /// independent of the filling option chosen above.
        /// </summary>
        public string FedExInternationalB13AFormStatementData
        {
            get { return GetValue<string>("FedExInternationalB13AFormStatementData"); }
            set { if (String.Equals(FedExInternationalB13AFormStatementData, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalB13AFormStatementData"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalB13AFormStatementDataSet
        {
            get { return IsSet<string>("IsFedExInternationalB13AFormStatementDataSet"); }
        }

        public string FedExInternationalB13AFormPermitNumber
        {
            get { return GetValue<string>("FedExInternationalB13AFormPermitNumber"); }
            set { if (String.Equals(FedExInternationalB13AFormPermitNumber, value, StringComparison.Ordinal)) return; SetValue(value, "FedExInternationalB13AFormPermitNumber"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalB13AFormPermitNumberSet
        {
            get { return IsSet<string>("IsFedExInternationalB13AFormPermitNumberSet"); }
        }

        /// <summary>
        /// General certificate of origin flag, kept apart from the NAFTA certificate flag above.
        /// </summary>
        public bool FedExInternationalCertificateOfOrigin
        {
            get { return GetValue<bool>("FedExInternationalCertificateOfOrigin"); }
            set { if (FedExInternationalCertificateOfOrigin == value) return; SetValue(value, "FedExInternationalCertificateOfOrigin"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalCertificateOfOriginSet
        {
            get { return IsSet<bool?>("IsFedExInternationalCertificateOfOriginSet"); }
        }

        /// <summary>
        /// The documents-of-no-commercial-value flag and the electronic trade documents flag are
        /// independent booleans; neither setter reads or resets the other, or any commercial
        /// invoice field.
        /// </summary>
        public bool FedExInternationalDocumentsOfNoCommercialValue
        {
            get { return GetValue<bool>("FedExInternationalDocumentsOfNoCommercialValue"); }
            set { if (FedExInternationalDocumentsOfNoCommercialValue == value) return; SetValue(value, "FedExInternationalDocumentsOfNoCommercialValue"); OnPropertyChanged(); }
        }

        public bool IsFedExInternationalDocumentsOfNoCommercialValueSet
        {
            get { return IsSet<bool?>("IsFedExInternationalDocumentsOfNoCommercialValueSet"); }
        }

        public bool FedExElectronicTradeDocuments
        {
            get { return GetValue<bool>("FedExElectronicTradeDocuments"); }
            set { if (FedExElectronicTradeDocuments == value) return; SetValue(value, "FedExElectronicTradeDocuments"); OnPropertyChanged(); }
        }

        public bool IsFedExElectronicTradeDocumentsSet
        {
            get { return IsSet<bool?>("IsFedExElectronicTradeDocumentsSet"); }
        }

        /// <summary>
        /// Saturday delivery and Saturday pickup are stored separately, so either can be set
        /// without the other.
        /// </summary>
        public bool FedExSaturdayDelivery
        {
            get { return GetValue<bool>("FedExSaturdayDelivery"); }
            set { if (FedExSaturdayDelivery == value) return; SetValue(value, "FedExSaturdayDelivery"); OnPropertyChanged(); }
        }

        public bool IsFedExSaturdayDeliverySet
        {
            get { return IsSet<bool?>("IsFedExSaturdayDeliverySet"); }
        }

        public bool FedExSaturdayPickup
        {
            get { return GetValue<bool>("FedExSaturdayPickup"); }
            set { if (FedExSaturdayPickup == value) return; SetValue(value, "FedExSaturdayPickup"); OnPropertyChanged(); }
        }

        public bool IsFedExSaturdayPickupSet
        {
            get { return IsSet<bool?>("IsFedExSaturdayPickupSet"); }
        }

        /// <summary>
        /// The return flag, email label flag and RMA reason are independent. Turning FedExReturn
        /// off does not clear FedExRMAReason or FedExEmailLabel.
        /// </summary>
        public bool FedExReturn
        {
            get { return GetValue<bool>("FedExReturn"); }
            set { if (FedExReturn == value) return; SetValue(value, "FedExReturn"); OnPropertyChanged(); }
        }

        public bool IsFedExReturnSet
        {
            get { return IsSet<bool?>("IsFedExReturnSet"); }
        }

        public bool FedExEmailLabel
        {
            get { return GetValue<bool>("FedExEmailLabel"); }
            set { if (FedExEmailLabel == value) return; SetValue(value, "FedExEmailLabel"); OnPropertyChanged(); }
        }

        public bool IsFedExEmailLabelSet
        {
            get { return IsSet<bool?>("IsFedExEmailLabelSet"); }
        }

        public string FedExRMAReason
        {
            get { return GetValue<string>("FedExRMAReason"); }
            set { if (String.Equals(FedExRMAReason, value, StringComparison.Ordinal)) return; SetValue(value, "FedExRMAReason"); OnPropertyChanged(); }
        }

        public bool IsFedExRMAReasonSet
        {
            get { return IsSet<string>("IsFedExRMAReasonSet"); }
        }

        /// <summary>
        /// The recipient, shipper and broker notification flags and the extra email string are four
        /// separate keys. The broker notification flag is not tied to FedExInternationalBroker.
        /// </summary>
        public bool FedExEmailNotificationsNotifyRecipient
        {
            get { return GetValue<bool>("FedExEmailNotificationsNotifyRecipient"); }
            set { if (FedExEmailNotificationsNotifyRecipient == value) return; SetValue(value, "FedExEmailNotificationsNotifyRecipient"); OnPropertyChanged(); }
        }

        public bool IsFedExEmailNotificationsNotifyRecipientSet
        {
            get { return IsSet<bool?>("IsFedExEmailNotificationsNotifyRecipientSet"); }
        }

        public bool FedExEmailNotificationsNotifyShipper
        {
            get { return GetValue<bool>("FedExEmailNotificationsNotifyShipper"); }
            set { if (FedExEmailNotificationsNotifyShipper == value) return; SetValue(value, "FedExEmailNotificationsNotifyShipper"); OnPropertyChanged(); }
        }

        public bool IsFedExEmailNotificationsNotifyShipperSet
        {
            get { return IsSet<bool?>("IsFedExEmailNotificationsNotifyShipperSet"); }
        }

        public bool FedExEmailNotificationsNotifyBroker
        {
            get { return GetValue<bool>("FedExEmailNotificationsNotifyBroker"); }
            set { if (FedExEmailNotificationsNotifyBroker == value) return; SetValue(value, "FedExEmailNotificationsNotifyBroker"); OnPropertyChanged(); }
        }

        public bool IsFedExEmailNotificationsNotifyBrokerSet
        {
            get { return IsSet<bool?>("IsFedExEmailNotificationsNotifyBrokerSet"); }
        }

        /// <summary>
        /// The other-email field is a single string; the setter does not split, trim or check it.
        /// </summary>
        public string FedExEmailNotificationsNotifyOtherEmail
        {
            get { return GetValue<string>("FedExEmailNotificationsNotifyOtherEmail"); }
            set { if (String.Equals(FedExEmailNotificationsNotifyOtherEmail, value, StringComparison.Ordinal)) return; SetValue(value, "FedExEmailNotificationsNotifyOtherEmail"); OnPropertyChanged(); }
        }

        public bool IsFedExEmailNotificationsNotifyOtherEmailSet
        {
            get { return IsSet<string>("IsFedExEmailNotificationsNotifyOtherEmailSet"); }
        }

        #endregion

        #region Field Descriptions

        /// <summary>
        /// Field descriptions come in two declared types. Each one typed
        /// FieldDescription&lt;CordageOrders.Order&gt; is passed to GetOptions or IsEnabled in this
        /// class, both of which work with the order type; the rest are exposed only as
        /// IFieldDescription. Every getter forwards to the matching FedExFieldDescriptions member
        /// and holds nothing itself.
        /// </summary>
        public FieldDescription<CordageOrders.Order> FdReferenceType
        {
            get { return FedExFieldDescriptions.ReferenceType; }
        }

        /// <summary>
        /// The reference value has no options list, so its description is exposed through the
        /// interface type only.
        /// </summary>
        public IFieldDescription FdReferenceValue
        {
            get { return FedExFieldDescriptions.ReferenceValue; }
        }

        public FieldDescription<CordageOrders.Order> FdDropOffType
        {
            get { return FedExFieldDescriptions.DropOffType; }
        }

        public FieldDescription<CordageOrders.Order> FdShippingChargesPayor
        {
            get { return FedExFieldDescriptions.ShippingChargesPayor; }
        }

        public IFieldDescription FdRecipientAccountNumber
        {
            get { return FedExFieldDescriptions.RecipientAccountNumber; }
        }

        public IFieldDescription FdCODRecipientTaxID
        {
            get { return FedExFieldDescriptions.CODRecipientTaxID; }
        }

        /// <summary>
        /// Generic because FedExCODRecipientTaxIDTypeOptions passes it to GetOptions.
        /// </summary>
        public FieldDescription<CordageOrders.Order> FdCODRecipientTaxIDType
        {
            get { return FedExFieldDescriptions.CodRecipientTaxIdType; }
        }

        public IFieldDescription FdAlcohol
        {
            get { return FedExFieldDescriptions.Alcohol; }
        }

        public IFieldDescription FdDangerousGoods
        {
            get { return FedExFieldDescriptions.DangerousGoods; }
        }

        public IFieldDescription FdDangerousGoodsAccessible
        {
            get { return FedExFieldDescriptions.DangerousGoodsAccessible; }
        }

        public IFieldDescription FdDangerousGoodsCargoAircraftOnly
        {
            get { return FedExFieldDescriptions.DangerousGoodsCargoAircraftOnly; }
        }

        /// <summary>
        /// The hold-location descriptions are all interface-typed, since none of those fields has
        /// an options list or an enabled check here.
        /// </summary>
        public IFieldDescription FdHoldAtFedexLocation
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocation; }
        }

        public IFieldDescription FdHoldAtFedexLocationCompany
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationCompany; }
        }

        public IFieldDescription FdHoldAtFedexLocationNameFirst
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationNameFirst; }
        }

        public IFieldDescription FdHoldAtFedexLocationNameLast
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationNameLast; }
        }

        public IFieldDescription FdHoldAtFedexLocationContactPhone
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationContactPhone; }
        }

        public IFieldDescription FdHoldAtFedexLocationAddress
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationAddress; }
        }

        public IFieldDescription FdHoldAtFedexLocationCity
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationCity; }
        }

        public IFieldDescription FdHoldAtFedexLocationState
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationState; }
        }

        public IFieldDescription FdHoldAtFedexLocationZip
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationZip; }
        }

        public IFieldDescription FdHoldAtFedexLocationCountry
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationCountry; }
        }

        public IFieldDescription FdHoldAtFedexLocationLocationPhone
        {
            get { return FedExFieldDescriptions.HoldAtFedexLocationLocationPhone; }
        }

        public IFieldDescription FdInsideDelivery
        {
            get { return FedExFieldDescriptions.InsideDelivery; }
        }

        /// <summary>
        /// Passed to IsEnabled by FedExInternationalIsEnabled, which is why it carries the generic
        /// order type.
        /// </summary>
        public FieldDescription<CordageOrders.Order> FdInternational
        {
            get { return FedExFieldDescriptions.International; }
        }

        public IFieldDescription FdInternationalBroker
        {
            get { return FedExFieldDescriptions.InternationalBroker; }
        }

        public IFieldDescription FdInternationalBrokerAccountNumber
        {
            get { return FedExFieldDescriptions.InternationalBrokerAccountNumber; }
        }

        public IFieldDescription FdInternationalBrokerTaxID
        {
            get { return FedExFieldDescriptions.InternationalBrokerTaxID; }
        }

        /// <summary>
        /// The broker, shipper, recipient and importer type descriptions are generic because each
        /// backs an …Options list; the matching ID descriptions are interface-typed.
        /// </summary>
        public FieldDescription<CordageOrders.Order> FdInternationalBrokerTaxIDType
        {
            get { return FedExFieldDescriptions.InternationalBrokerTaxIDType; }
        }

        public IFieldDescription FdInternationalShipperTaxID
        {
            get { return FedExFieldDescriptions.InternationalShipperTaxID; }
        }

        public FieldDescription<CordageOrders.Order> FdInternationalShipperTaxIDType
        {
            get { return FedExFieldDescriptions.InternationalShipperTaxIDType; }
        }

        public IFieldDescription FdInternationalRecipientTaxID
        {
            get { return FedExFieldDescriptions.InternationalRecipientTaxID; }
        }

        public FieldDescription<CordageOrders.Order> FdInternationalRecipientTaxIDType
        {
            get { return FedExFieldDescriptions.InternationalRecipientTaxIDType; }
        }

        public FieldDescription<CordageOrders.Order> FdInternationalRecipientCustomsIDType
        {
            get { return FedExFieldDescriptions.InternationalRecipientCustomsIDType; }
        }

        public IFieldDescription FdInternationalRecipientCustomsID
        {
            get { return FedExFieldDescriptions.InternationalRecipientCustomsID; }
        }

        public IFieldDescription FdInternationalImporterAccountNumber
        {
            get { return FedExFieldDescriptions.InternationalImporterAccountNumber; }
        }

        public IFieldDescription FdInternationalImporterTaxID
        {
            get { return FedExFieldDescriptions.InternationalImporterTaxID; }
        }

        public FieldDescription<CordageOrders.Order> FdInternationalImporterTaxIDType
        {
            get { return FedExFieldDescriptions.InternationalImporterTaxIDType; }
        }

        public FieldDescription<CordageOrders.Order> FdInternationalDutiesPayor
        {
            get { return FedExFieldDescriptions.InternationalDutiesPayor; }
        }

        /// <summary>
        /// Passed to IsEnabled by FedExInternationalFreightIsEnabled.
        /// </summary>
        public FieldDescription<CordageOrders.Order> FdInternationalFreight
        {
            get { return FedExFieldDescriptions.InternationalFreight; }
        }

        public IFieldDescription FdInternationalFreightPackingListEnclosed
        {
            get { return FedExFieldDescriptions.InternationalFreightPackingListEnclosed; }
        }

        public IFieldDescription FdInternationalFreightShippersLoadAndCount
        {
            get { return FedExFieldDescriptions.InternationalFreightShippersLoadAndCount; }
        }

        public IFieldDescription FdInternationalFreightBookingConfirmationNumber
        {
            get { return FedExFieldDescriptions.InternationalFreightBookingConfirmationNumber; }
        }

        public IFieldDescription FdInternationalInsuranceCharges
        {
            get { return FedExFieldDescriptions.InternationalInsuranceCharges; }
        }

        public IFieldDescription FdInternationalCommercialInvoice
        {
            get { return FedExFieldDescriptions.InternationalCommercialInvoice; }
        }

        /// <summary>
        /// Content type and terms of sale are the two commercial invoice descriptions used for
        /// options lists; the invoice flag and charge descriptions stay interface-typed.
        /// </summary>
        public FieldDescription<CordageOrders.Order> FdInternationalCommercialInvoiceContentType
        {
            get { return FedExFieldDescriptions.InternationalCommercialInvoiceContentType; }
        }

        public FieldDescription<CordageOrders.Order> FdInternationalCommercialInvoiceTermsOfSale
        {
            get { return FedExFieldDescriptions.InternationalCommercialInvoiceTermsOfSale; }
        }

        public IFieldDescription FdInternationalCommercialInvoiceFreightCharge
        {
            get { return FedExFieldDescriptions.InternationalCommercialInvoiceFreightCharge; }
        }

        public IFieldDescription FdInternationalCommercialInvoiceTaxesMiscCharge
        {
            get { return FedExFieldDescriptions.InternationalCommercialInvoiceTaxesMiscCharge; }
        }

        public IFieldDescription FdInternationalNaftaCertificateOfOrigin
        {
            get { return FedExFieldDescriptions.InternationalNaftaCertificateOfOrigin; }
        }

        public IFieldDescription FdInternationalExportLicense
        {
            get { return FedExFieldDescriptions.InternationalExportLicense; }
        }

        public IFieldDescription FdInternationalExportLicenseNumber
        {
            get { return FedExFieldDescriptions.InternationalExportLicenseNumber; }
        }

        public IFieldDescription FdInternationalExportLicenseDate
        {
            get { return FedExFieldDescriptions.InternationalExportLicenseDate; }
        }

        /// <summary>
        /// Generic because it feeds FedExInternationalB13AFormFillingOptionOptions.
        /// </summary>
        public FieldDescription<CordageOrders.Order> FdInternationalB13AFormFillingOption
        {
            get { return FedExFieldDescriptions.InternationalB13AFormFillingOption; }
        }

        public IFieldDescription FdInternationalB13AFormStatementData
        {
            get { return FedExFieldDescriptions.InternationalB13AFormStatementData; }
        }

        public IFieldDescription FdInternationalB13AFormPermitNumber
        {
            get { return FedExFieldDescriptions.InternationalB13AFormPermitNumber; }
        }

        public IFieldDescription FdInternationalCertificateOfOrigin
        {
            get { return FedExFieldDescriptions.InternationalCertificateOfOrigin; }
        }

        public IFieldDescription FdInternationalDocumentsOfNoCommercialValue
        {
            get { return FedExFieldDescriptions.InternationalDocumentsOfNoCommercialValue; }
        }

        public IFieldDescription FdElectronicTradeDocuments
        {
            get { return FedExFieldDescriptions.ElectronicTradeDocuments; }
        }

        public IFieldDescription FdSaturdayDelivery
        {
            get { return FedExFieldDescriptions.SaturdayDelivery; }
        }

        public IFieldDescription FdSaturdayPickup
        {
            get { return FedExFieldDescriptions.SaturdayPickup; }
        }

        public IFieldDescription FdEmailLabel
        {
            get { return FedExFieldDescriptions.EmailLabel; }
        }

        public IFieldDescription FdReturn
        {
            get { return FedExFieldDescriptions.Return; }
        }

        public IFieldDescription FdRMAReason
        {
            get { return FedExFieldDescriptions.RMAReason; }
        }

        /// <summary>
        /// The notification descriptions are interface-typed like the value fields they describe,
        /// none of which has an options list.
        /// </summary>
        public IFieldDescription FdEmailNotificationsNotifyRecipient
        {
            get { return FedExFieldDescriptions.EmailNotificationsNotifyRecipient; }
        }

        public IFieldDescription FdEmailNotificationsNotifyShipper
        {
            get { return FedExFieldDescriptions.EmailNotificationsNotifyShipper; }
        }

        public IFieldDescription FdEmailNotificationsNotifyBroker
        {
            get { return FedExFieldDescriptions.EmailNotificationsNotifyBroker; }
        }

        public IFieldDescription FdEmailNotificationsNotifyOtherEmail
        {
            get { return FedExFieldDescriptions.EmailNotificationsNotifyOtherEmail; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Answers for the whole selection at once. Enumerable.All stops at the first order whose
        /// CordageOrder the description reports as disabled. With three orders where the second is
        /// disabled, it checks two and returns false. On an empty sequence All returns true, so
        /// with no orders both computed enabled flags read as true.
        /// </summary>
        private bool IsEnabled(FieldDescription<CordageOrders.Order> fieldDescription)
        {
            return GetOrders().All(entity => fieldDescription.IsEnabled(entity.CordageOrder));
        }

        #endregion
    }
}
