/*
 * Adapts an engine order to the program's bindable Order. The static constructor fills one shared
 * MethodsDictionary with a getter and, where editable, a setter for each field. Each property
 * reads through GetCordageField and writes through Set, which stores the value with
 * SetCordageField and then calls OnPropertyChanged, and that hands the order to OrderBuffer.
 * Address properties bypass the dictionary: they go through AddressFieldsMapper with an
 * AddressType and a sub-field name, and CordageOrderAddressExtensions turns the type into the
 * order's address object. Grid-column properties compute display text on each read from the
 * wrapped order and from BoxItems, which UpdateBoxItems rebuilds on construction with a source, on
 * every SourceChanged and after each box edit made here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.Extensions;
using CordageOrder = com.nortetor.cordage.orders.Order;

namespace ReadyShipper.Model
{
	/// <summary>
	/// Wraps an engine order for the grid, the inspector and the order jobs. Editable fields read
	/// and write through Methods (whose keys the engine's change notices use), addresses through
	/// AddressFieldsMapper, and the grid columns are worked out from the wrapped order. Any change
	/// is offered to the order buffer, which has dirty orders saved.
	/// </summary>
	public partial class Order
	{
		/// <summary>
		/// Shared by every Order instance and filled once by the static constructor, so
		/// registration costs nothing per order; Methods and KvoKeys both expose this same
		/// instance. The selector lambdas tie each entry to a property, and Set passes the calling
		/// property's name, so the two must name the same member.
		/// </summary>
		private static readonly MethodsDictionary _methods = new MethodsDictionary();

		/// <summary>
		/// Each entry gives a property selector, a getter on the engine order and a setter. A null
		/// setter leaves the field read-only, as for Source, the imported amounts and the relation
		/// ids, whose properties have no setter either. A trailing string ties the entry to that
		/// engine key where it differs from the property name. For example, OrderNumber is tied to
		/// "id", and Shipped is tied to "shippingStatus" because its value is computed from the
		/// shipping status.
		/// </summary>
		static Order()
		{
			// The order number is the engine order's id, read and written as plain text.
			_methods.Add<string>(o => o.OrderNumber, s => s.getId(), (s, v) => s.setId(v), null, "id");
			_methods.Add<NativeDBLong>(o => o.ImportTime, s => s.getImportTime().ToNative(), (s, v) => s.setImportTime(v.CordageValue));
			// An order date of 0 is read as unset and shown as null. The setter parses the text
			// with UtilsHelper.ToUnixTimestamp and throws FormatException when that gives null.
			// Text it cannot parse is therefore rejected by the setter instead of being stored,
			// and the message quotes the rejected text.
			_methods.Add<string>(o => o.OrderDate, s => s.getOrderDate() == 0 ? null : new NativeDBLong(s.getOrderDate()).UnixTimeToString(), (s, v) => s.setOrderDate(UtilsHelper.ToUnixTimestamp(v) ?? throw new FormatException($"'{v}' is not a date.")));
			// Source has no setter, so it cannot be edited through this wrapper.
			_methods.Add<NativeDBString>(o => o.Source, s => s.getSource().ToNative(), null);
			// ShipVia and ShipType go through Str, which keeps the value only when the engine
			// gives a DBString; a value of any other engine type reaches ToNative as null.
			_methods.Add<NativeDBString>(o => o.ShipVia, s => Str(s.getShipVia()), (s, v) => s.setShipVia(v.CordageValue));
			_methods.Add<NativeDBString>(o => o.ShipType, s => Str(s.getShipType()), (s, v) => s.setShipType(v.CordageValue));
			// Shown by display name. The setter accepts either a status's display name or its id,
			// matched exactly and case-sensitively. When neither matches, FirstOrDefault yields
			// null and setShippingStatus receives null. BillingStatus below follows the same rule.
			_methods.Add<string>(o => o.ShippingStatus, s => s.getShippingStatus()?.getDisplayName(), (s, v) => s.setShippingStatus(com.nortetor.cordage.orders.ShippingStatus.values().FirstOrDefault(p => p.getDisplayName() == v || p.getId() == v)));
			_methods.Add<string>(o => o.BillingStatus, s => s.getBillingStatus()?.getDisplayName(), (s, v) => s.setBillingStatus(com.nortetor.cordage.orders.BillingStatus.values().FirstOrDefault(p => p.getDisplayName() == v || p.getId() == v)));
			// The shipping profile is stored as its plain text name.
			_methods.Add<string>(o => o.ShippingProfile, s => s.getShippingProfile(), (s, v) => s.setShippingProfile(v));
			// Shipped is a two-way view of the shipping status rather than a stored flag.
			// Assigning true writes FULFILLED and assigning false writes UNFULFILLED, whatever
			// status the order held before, so clearing the flag also replaces any other status
			// value.
			_methods.Add<bool>(o => o.Shipped, s => s.hasShipped(), (s, v) => s.setShippingStatus(v ? com.nortetor.cordage.orders.ShippingStatus.FULFILLED : com.nortetor.cordage.orders.ShippingStatus.UNFULFILLED), null, "shippingStatus");
			// OnHold and Gift keep the engine's boolean as NativeDBBoolean, so a value that was
			// never set can be told apart from false; ShipIt relies on this when it reads OnHold
			// with AsBoolean(false).
			_methods.Add<NativeDBBoolean>(o => o.OnHold, s => s.getOnHold().ToNative(), (s, v) => s.setOnHold(v.CordageValue));
			_methods.Add<NativeDBBoolean>(o => o.Gift, s => s.getGift().ToNative(), (s, v) => s.setGift(v.CordageValue));
			_methods.Add<NativeDBString>(o => o.Message, s => s.getMessage().ToNative(), (s, v) => s.setMessage(v.CordageValue));
			_methods.Add<NativeDBString>(o => o.CustomTermsAndConditions, s => s.getCustomTermsAndConditions().ToNative(), (s, v) => s.setCustomTermsAndConditions(v.CordageValue));
			// Tied to the engine key "poNumber", whose letter case differs from the property name.
			_methods.Add<NativeDBString>(o => o.PONumber, s => s.getPONumber().ToNative(), (s, v) => s.setPONumber(v.CordageValue), null, "poNumber");
			_methods.Add<NativeDBString>(o => o.InvoiceNo, s => s.getInvoiceNo().ToNative(), (s, v) => s.setInvoiceNo(v.CordageValue));
			_methods.Add<NativeDBString>(o => o.CustomerNo, s => s.getCustomerNo().ToNative(), (s, v) => s.setCustomerNo(v.CordageValue));
			_methods.Add<NativeDBString>(o => o.Payment, s => s.getPayment().ToNative(), (s, v) => s.setPayment(v.CordageValue));
			_methods.Add<NativeDBString>(o => o.Reference1, s => s.getReference1().ToNative(), (s, v) => s.setReference1(v.CordageValue));
			_methods.Add<NativeDBString>(o => o.Reference2, s => s.getReference2().ToNative(), (s, v) => s.setReference2(v.CordageValue));
			// Custom fields are addressed by position on the engine order, 1 to 5, and each of the
			// five properties is bound to one fixed index.
			_methods.Add<NativeDBString>(o => o.CustomField1, s => s.getCustomField(1).ToNative(), (s, v) => s.setCustomField(1, v.CordageValue));
			_methods.Add<NativeDBString>(o => o.CustomField2, s => s.getCustomField(2).ToNative(), (s, v) => s.setCustomField(2, v.CordageValue));
			_methods.Add<NativeDBString>(o => o.CustomField3, s => s.getCustomField(3).ToNative(), (s, v) => s.setCustomField(3, v.CordageValue));
			_methods.Add<NativeDBString>(o => o.CustomField4, s => s.getCustomField(4).ToNative(), (s, v) => s.setCustomField(4, v.CordageValue));
			_methods.Add<NativeDBString>(o => o.CustomField5, s => s.getCustomField(5).ToNative(), (s, v) => s.setCustomField(5, v.CordageValue));
			// Money fields stay as NativeDBMoney, so the currency travels with the amount; the
			// grid's currency columns read it separately from the engine value.
			_methods.Add<NativeDBMoney>(o => o.ShipCost, s => s.getShipCost().ToNative(), (s, v) => s.setShipCost(v.CordageValue));
			_methods.Add<NativeDBMoney>(o => o.EstimatedShipCost, s => s.getEstimatedShipCost().ToNative(), (s, v) => s.setEstimatedShipCost(v.CordageValue));
			_methods.Add<NativeDBString>(o => o.EstimatedDeliveryDate, s => s.getEstimatedDeliveryDate().ToNative(), (s, v) => s.setEstimatedDeliveryDate(v.CordageValue));
			_methods.Add<NativeDBInt>(o => o.ShippingZone, s => s.getShippingZone().ToNative(), (s, v) => s.setShippingZone(v.CordageValue));
			// ShipTimeAndDate is tied to the engine key "shipTime"; the ShipDate and ShipTime grid
			// columns split it into its date and time parts.
			_methods.Add<NativeDBLong>(o => o.ShipTimeAndDate, s => s.getShipTime().ToNative(), (s, v) => s.setShipTime(v.CordageValue), null, "shipTime");
			_methods.Add<NativeDBLong>(o => o.FutureShipDate, s => s.getFutureShipDate().ToNative(), (s, v) => s.setFutureShipDate(v.CordageValue));
			_methods.Add<NativeDBMoney>(o => o.SubTotal, s => s.getSubTotal().ToNative(), (s, v) => s.setSubTotal(v.CordageValue));
			// Tied to the engine key "snH".
			_methods.Add<NativeDBMoney>(o => o.SnH, s => s.getSnH().ToNative(), (s, v) => s.setSnH(v.CordageValue), null, "snH");
			_methods.Add<NativeDBMoney>(o => o.Tax, s => s.getTax().ToNative(), (s, v) => s.setTax(v.CordageValue));
			_methods.Add<NativeDBMoney>(o => o.Total, s => s.getTotal().ToNative(), (s, v) => s.setTotal(v.CordageValue));
			// The imported amounts have no setter, so they keep what the import gave and cannot be
			// edited here; ImportedSnH is tied to the key "importedSnH".
			_methods.Add<NativeDBMoney>(o => o.ImportedSubTotal, s => s.getImportedSubTotal().ToNative(), null);
			_methods.Add<NativeDBMoney>(o => o.ImportedSnH, s => s.getImportedSnH().ToNative(), null, null, "importedSnH");
			_methods.Add<NativeDBMoney>(o => o.ImportedTax, s => s.getImportedTax().ToNative(), null);
			_methods.Add<NativeDBMoney>(o => o.ImportedTotal, s => s.getImportedTotal().ToNative(), null);
			// The getter builds a new List on each read, so adding to or removing from the
			// returned list leaves the order untouched; tags change only when a whole list is
			// assigned. Assigning null stores an empty tag array.
			_methods.Add<List<string>>(o => o.Tags, s => s.getTags().ToList(), (s, v) => s.setTags(v?.ToArray() ?? new string[0]));
			// One id per relation, taken from each relation's getOrderId. Both relation lists are
			// read-only and tied to the "parentRelations" and "childRelations" keys.
			_methods.Add<List<NativeDBLong>>(o => o.ParentOrderIds, s => s.getParentRelations().ToNativeList<OrderRelation>().Select(r => new NativeDBLong(r.getOrderId())).ToList(), null, null, "parentRelations");
			_methods.Add<List<NativeDBLong>>(o => o.ChildOrderIds, s => s.getChildRelations().ToNativeList<OrderRelation>().Select(r => new NativeDBLong(r.getOrderId())).ToList(), null, null, "childRelations");
			// These nullable flags are written as text: true and false become "True" and "False"
			// through bool.ToString before DBBoolean.of, and null is passed on as null. Reading
			// goes through safeBooleanNullableValue to give a bool?.
			_methods.Add<bool?>(o => o.UspsAddressServiceRequested, s => s.getAddressServiceRequested().safeBooleanNullableValue(), (s, v) => s.setAddressServiceRequested(DBBoolean.of(v?.ToString())));
			_methods.Add<bool?>(o => o.UspsFlatRate, s => s.getFlatRate().safeBooleanNullableValue(), (s, v) => s.setFlatRate(DBBoolean.of(v?.ToString())));
			_methods.Add<bool?>(o => o.UspsNoWeekendDelivery, s => s.getNoWeekendDelivery().safeBooleanNullableValue(), (s, v) => s.setNoWeekendDelivery(DBBoolean.of(v?.ToString())));
			_methods.Add<bool?>(o => o.UspsNoHolidayDelivery, s => s.getNoHolidayDelivery().safeBooleanNullableValue(), (s, v) => s.setNoHolidayDelivery(DBBoolean.of(v?.ToString())));
			// The incoterm is read as text through safeToString and written back as a DBString.
			_methods.Add<string>(o => o.AsendiaIncoterm, s => s.getIncoterm().safeToString(), (s, v) => s.setIncoterm(DBString.of(v)));
			// From here on, most carrier fields are registered with a shared FieldDescription in
			// place of a getter and setter pair, so the same description objects serve every
			// order.
			_methods.Add(o => o.FedExReferenceType, FedExFieldDescriptions.ReferenceType);
			_methods.Add(o => o.FedExReferenceValue, FedExFieldDescriptions.ReferenceValue);
			_methods.Add(o => o.FedExDropOffType, FedExFieldDescriptions.DropOffType);
			_methods.Add(o => o.FedExShippingChargesPayor, FedExFieldDescriptions.ShippingChargesPayor);
			_methods.Add(o => o.FedExRecipientAccountNumber, FedExFieldDescriptions.RecipientAccountNumber);
			_methods.Add(o => o.FedExCODRecipientTaxIDType, FedExFieldDescriptions.CodRecipientTaxIdType);
			_methods.Add(o => o.FedExCODRecipientTaxID, FedExFieldDescriptions.CODRecipientTaxID);
			_methods.Add(o => o.FedExAlcohol, FedExFieldDescriptions.Alcohol);
			_methods.Add(o => o.FedExDangerousGoods, FedExFieldDescriptions.DangerousGoods);
			_methods.Add(o => o.FedExDangerousGoodsAccessible, FedExFieldDescriptions.DangerousGoodsAccessible);
			_methods.Add(o => o.FedExDangerousGoodsCargoAircraftOnly, FedExFieldDescriptions.DangerousGoodsCargoAircraftOnly);
			_methods.Add(o => o.FedExHoldAtFedexLocation, FedExFieldDescriptions.HoldAtFedexLocation);
			_methods.Add(o => o.FedExHoldAtFedexLocationCompany, FedExFieldDescriptions.HoldAtFedexLocationCompany);
			_methods.Add(o => o.FedExHoldAtFedexLocationNameFirst, FedExFieldDescriptions.HoldAtFedexLocationNameFirst);
			_methods.Add(o => o.FedExHoldAtFedexLocationNameLast, FedExFieldDescriptions.HoldAtFedexLocationNameLast);
			_methods.Add(o => o.FedExHoldAtFedexLocationContactPhone, FedExFieldDescriptions.HoldAtFedexLocationContactPhone);
			_methods.Add(o => o.FedExHoldAtFedexLocationAddress, FedExFieldDescriptions.HoldAtFedexLocationAddress);
			_methods.Add(o => o.FedExHoldAtFedexLocationCity, FedExFieldDescriptions.HoldAtFedexLocationCity);
			_methods.Add(o => o.FedExHoldAtFedexLocationState, FedExFieldDescriptions.HoldAtFedexLocationState);
			_methods.Add(o => o.FedExHoldAtFedexLocationZip, FedExFieldDescriptions.HoldAtFedexLocationZip);
			_methods.Add(o => o.FedExHoldAtFedexLocationCountry, FedExFieldDescriptions.HoldAtFedexLocationCountry);
			_methods.Add(o => o.FedExHoldAtFedexLocationLocationPhone, FedExFieldDescriptions.HoldAtFedexLocationLocationPhone);
			_methods.Add(o => o.FedExInsideDelivery, FedExFieldDescriptions.InsideDelivery);
			_methods.Add(o => o.FedExInternationalBroker, FedExFieldDescriptions.InternationalBroker);
			_methods.Add(o => o.FedExInternationalBrokerAccountNumber, FedExFieldDescriptions.InternationalBrokerAccountNumber);
			_methods.Add(o => o.FedExInternationalBrokerTaxID, FedExFieldDescriptions.InternationalBrokerTaxID);
			_methods.Add(o => o.FedExInternationalBrokerTaxIDType, FedExFieldDescriptions.InternationalBrokerTaxIDType);
			_methods.Add(o => o.FedExInternationalShipperTaxID, FedExFieldDescriptions.InternationalShipperTaxID);
			_methods.Add(o => o.FedExInternationalShipperTaxIDType, FedExFieldDescriptions.InternationalShipperTaxIDType);
			_methods.Add(o => o.FedExInternationalRecipientTaxID, FedExFieldDescriptions.InternationalRecipientTaxID);
			_methods.Add(o => o.FedExInternationalRecipientTaxIDType, FedExFieldDescriptions.InternationalRecipientTaxIDType);
			_methods.Add(o => o.FedExInternationalRecipientCustomsIDType, FedExFieldDescriptions.InternationalRecipientCustomsIDType);
			_methods.Add(o => o.FedExInternationalRecipientCustomsID, FedExFieldDescriptions.InternationalRecipientCustomsID);
			_methods.Add(o => o.FedExInternationalImporterAccountNumber, FedExFieldDescriptions.InternationalImporterAccountNumber);
			_methods.Add(o => o.FedExInternationalImporterTaxID, FedExFieldDescriptions.InternationalImporterTaxID);
			_methods.Add(o => o.FedExInternationalImporterTaxIDType, FedExFieldDescriptions.InternationalImporterTaxIDType);
			_methods.Add(o => o.FedExInternationalDutiesPayor, FedExFieldDescriptions.InternationalDutiesPayor);
			_methods.Add(o => o.FedExInternationalFreightPackingListEnclosed, FedExFieldDescriptions.InternationalFreightPackingListEnclosed);
			_methods.Add(o => o.FedExInternationalFreightShippersLoadAndCount, FedExFieldDescriptions.InternationalFreightShippersLoadAndCount);
			_methods.Add(o => o.FedExInternationalFreightBookingConfirmationNumber, FedExFieldDescriptions.InternationalFreightBookingConfirmationNumber);
			_methods.Add(o => o.FedExInternationalInsuranceCharges, FedExFieldDescriptions.InternationalInsuranceCharges);
			_methods.Add(o => o.FedExInternationalCommercialInvoice, FedExFieldDescriptions.InternationalCommercialInvoice);
			_methods.Add(o => o.FedExInternationalCommercialInvoiceContentType, FedExFieldDescriptions.InternationalCommercialInvoiceContentType);
			_methods.Add(o => o.FedExInternationalCommercialInvoiceTermsOfSale, FedExFieldDescriptions.InternationalCommercialInvoiceTermsOfSale);
			_methods.Add(o => o.FedExInternationalCommercialInvoiceFreightCharge, FedExFieldDescriptions.InternationalCommercialInvoiceFreightCharge);
			_methods.Add(o => o.FedExInternationalCommercialInvoiceTaxesMiscCharge, FedExFieldDescriptions.InternationalCommercialInvoiceTaxesMiscCharge);
			_methods.Add(o => o.FedExInternationalNaftaCertificateOfOrigin, FedExFieldDescriptions.InternationalNaftaCertificateOfOrigin);
			_methods.Add(o => o.FedExInternationalExportLicense, FedExFieldDescriptions.InternationalExportLicense);
			_methods.Add(o => o.FedExInternationalExportLicenseNumber, FedExFieldDescriptions.InternationalExportLicenseNumber);
			_methods.Add(o => o.FedExInternationalB13AFormFillingOption, FedExFieldDescriptions.InternationalB13AFormFillingOption);
			_methods.Add(o => o.FedExInternationalB13AFormStatementData, FedExFieldDescriptions.InternationalB13AFormStatementData);
			_methods.Add(o => o.FedExInternationalB13AFormPermitNumber, FedExFieldDescriptions.InternationalB13AFormPermitNumber);
			_methods.Add(o => o.FedExInternationalCertificateOfOrigin, FedExFieldDescriptions.InternationalCertificateOfOrigin);
			_methods.Add(o => o.FedExInternationalDocumentsOfNoCommercialValue, FedExFieldDescriptions.InternationalDocumentsOfNoCommercialValue);
			_methods.Add(o => o.FedExElectronicTradeDocuments, FedExFieldDescriptions.ElectronicTradeDocuments);
			_methods.Add(o => o.FedExSaturdayDelivery, FedExFieldDescriptions.SaturdayDelivery);
			_methods.Add(o => o.FedExSaturdayPickup, FedExFieldDescriptions.SaturdayPickup);
			_methods.Add(o => o.FedExReturn, FedExFieldDescriptions.Return);
			_methods.Add(o => o.FedExEmailLabel, FedExFieldDescriptions.EmailLabel);
			_methods.Add(o => o.FedExRMAReason, FedExFieldDescriptions.RMAReason);
			_methods.Add(o => o.FedExEmailNotificationsNotifyRecipient, FedExFieldDescriptions.EmailNotificationsNotifyRecipient);
			_methods.Add(o => o.FedExEmailNotificationsNotifyShipper, FedExFieldDescriptions.EmailNotificationsNotifyShipper);
			_methods.Add(o => o.FedExEmailNotificationsNotifyBroker, FedExFieldDescriptions.EmailNotificationsNotifyBroker);
			_methods.Add(o => o.FedExEmailNotificationsNotifyOtherEmail, FedExFieldDescriptions.EmailNotificationsNotifyOtherEmail);
			// The address-validation bypass flag comes from UspsFieldDescriptions, which holds a
			// single field.
			_methods.Add(o => o.UspsBypassAddressValidation, UspsFieldDescriptions.BypassAddressValidation);
			_methods.Add(o => o.DhlCustomsDeclarable, DhlFieldDescriptions.Order.CustomsDeclarable);
			_methods.Add(o => o.UpsInternationalCommercialInvoiceContentType, UpsFieldDescriptions.InternationalCommercialInvoiceContentType);
			_methods.Add(o => o.UpsInternationalSEDFilingOption, UpsFieldDescriptions.InternationalSEDFilingOption);
			_methods.Add(o => o.UpsInternationalSEDInBondCode, UpsFieldDescriptions.InternationalSEDInBondCode);
			_methods.Add(o => o.UpsInternationalSEDLicenseExceptionCode, UpsFieldDescriptions.InternationalSEDLicenseExceptionCode);
			_methods.Add(o => o.UpsOnCallPickupLocation, UpsFieldDescriptions.OnCallPickupLocation);
			_methods.Add(o => o.UpsOnCallPickupSuiteOrRoom, UpsFieldDescriptions.OnCallPickupSuiteOrRoom);
			_methods.Add(o => o.UpsOnCallPickupFloor, UpsFieldDescriptions.OnCallPickupFloor);
			_methods.Add(o => o.UpsOnCallPickupContactName, UpsFieldDescriptions.OnCallPickupContactName);
			_methods.Add(o => o.UpsOnCallPickupContactPhone, UpsFieldDescriptions.OnCallPickupContactPhone);
			_methods.Add(o => o.UpsSaturdayDelivery, UpsFieldDescriptions.SaturdayDelivery);
			_methods.Add(o => o.UpsQuantumViewOverride, UpsFieldDescriptions.QuantumViewOverride);
			_methods.Add(o => o.UpsQuantumViewNotificationEmails, UpsFieldDescriptions.QuantumViewNotificationEmails);
			// The export licence date is stored by the engine as a DBDate. The getter turns it
			// into DateTime?, and yields null when GetValue gives no NativeDBDate. The setter
			// writes DBDate.UNSET for null, so assigning null clears the field rather than leaving
			// the old date.
			_methods.Add(o => o.FedExInternationalExportLicenseDate,
				s => FedExFieldDescriptions.InternationalExportLicenseDate.GetValue<NativeDBDate>(s, false)?.CordageValue.ToNativeNullableDateTime(),
				(s, v) => FedExFieldDescriptions.InternationalExportLicenseDate.SetValue(s, v.HasValue ? DBDate.of(v.Value.ToJodaDateTime()) : DBDate.UNSET));
			// Pickup ready times are DBTimeOfDay in the engine and TimeSpan? on the property; the
			// getter and setter convert in each direction with the time-of-day extensions.
			_methods.Add(o => o.UpsOnCallPickupEarliestTimeReady,
				s => UpsFieldDescriptions.OnCallPickupEarliestTimeReady.GetValue<DBTimeOfDay>(s, false).ToNativeNullableTimeSpan(),
				(s, v) => UpsFieldDescriptions.OnCallPickupEarliestTimeReady.SetValue(s, v.ToCordageTimeOfDay()));
			// Uses the same conversion as the earliest ready time, on its own field description.
			_methods.Add(o => o.UpsOnCallPickupLatestTimeReady,
				s => UpsFieldDescriptions.OnCallPickupLatestTimeReady.GetValue<DBTimeOfDay>(s, false).ToNativeNullableTimeSpan(),
				(s, v) => UpsFieldDescriptions.OnCallPickupLatestTimeReady.SetValue(s, v.ToCordageTimeOfDay()));
		}

		/// <summary>
		/// Subscribing here means that whenever the wrapped order is replaced, the box wrappers
		/// follow it. No rebuild runs here, because this constructor is given no order.
		/// </summary>
		public Order()
		{
			SourceChanged += (sender, oldSource, newSource) => UpdateBoxItems(false);
		}

		/// <summary>
		/// Subscribes first and then builds BoxItems once for the given order. It passes false, so
		/// construction raises no Boxes notice and does not reach OrderBuffer through
		/// OnPropertyChanged.
		/// </summary>
		public Order(CordageOrder source) : base(source)
		{
			SourceChanged += (sender, oldSource, newSource) => UpdateBoxItems(false);
			UpdateBoxItems(false);
		}

		/// <summary>
		/// Static, so the key map is the same for every order.
		/// </summary>
		public static Dictionary<string, HashSet<string>> KvoKeys => _methods.KvoKeys;

		protected override string KvoPrefix => null;

		public override MethodsDictionary Methods => _methods;

		/// <summary>
		/// Null when no order is wrapped.
		/// </summary>
		public override string Url => WrappedValue?.getUrl().safeToString();

		/// <summary>
		/// The wrapped engine order itself, for callers that need the engine API directly.
		/// </summary>
		public CordageOrder CordageOrder => WrappedValue;

		/// <summary>
		/// The order's id in the online service; 0 for an order not stored there.
		/// </summary>
		public long ReadyCloudId => WrappedValue?.getReadyCloudId().longValue(0) ?? 0;

		/// <summary>
		/// False while no order is wrapped, since null never equals CANCELLED.
		/// </summary>
		public bool IsCanceled => WrappedValue?.getBillingStatus() == com.nortetor.cordage.orders.BillingStatus.CANCELLED;

		#region Fields

		/// <summary>
		/// Each property reads through GetCordageField and writes through Set, which receives this
		/// property's name through CallerMemberName. That name must stay the one the static
		/// constructor registered, so a property renamed by hand needs its selector and any
		/// trailing key kept in step.
		/// </summary>
		public string OrderNumber { get => GetCordageField<string>(); set => Set(value); }
		public NativeDBLong ImportTime { get => GetCordageField<NativeDBLong>(); set => Set(value); }
		public string OrderDate { get => GetCordageField<string>(); set => Set(value); }
		/// <summary>
		/// Read-only, matching the null setter registered for it.
		/// </summary>
		public NativeDBString Source => GetCordageField<NativeDBString>();
		public NativeDBString ShipVia { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString ShipType { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public string ShippingStatus { get => GetCordageField<string>(); set => Set(value); }
		public string BillingStatus { get => GetCordageField<string>(); set => Set(value); }
		public string ShippingProfile { get => GetCordageField<string>(); set => Set(value); }
		/// <summary>
		/// Assigning this rewrites the shipping status, not a separate flag.
		/// </summary>
		public bool Shipped { get => GetCordageField<bool>(); set => Set(value); }
		public NativeDBBoolean OnHold { get => GetCordageField<NativeDBBoolean>(); set => Set(value); }
		public NativeDBBoolean Gift { get => GetCordageField<NativeDBBoolean>(); set => Set(value); }
		public NativeDBString Message { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString CustomTermsAndConditions { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString PONumber { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString InvoiceNo { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString CustomerNo { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString Payment { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString Reference1 { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString Reference2 { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString CustomField1 { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString CustomField2 { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString CustomField3 { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString CustomField4 { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBString CustomField5 { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBMoney ShipCost { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
		public NativeDBMoney EstimatedShipCost { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
		public NativeDBString EstimatedDeliveryDate { get => GetCordageField<NativeDBString>(); set => Set(value); }
		public NativeDBInt ShippingZone { get => GetCordageField<NativeDBInt>(); set => Set(value); }
		public NativeDBLong ShipTimeAndDate { get => GetCordageField<NativeDBLong>(); set => Set(value); }
		public NativeDBLong FutureShipDate { get => GetCordageField<NativeDBLong>(); set => Set(value); }
		public NativeDBMoney SubTotal { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
		public NativeDBMoney SnH { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
		public NativeDBMoney Tax { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
		public NativeDBMoney Total { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
		/// <summary>
		/// Read-only, as registered in the static constructor.
		/// </summary>
		public NativeDBMoney ImportedSubTotal => GetCordageField<NativeDBMoney>();
		public NativeDBMoney ImportedSnH => GetCordageField<NativeDBMoney>();
		public NativeDBMoney ImportedTax => GetCordageField<NativeDBMoney>();
		public NativeDBMoney ImportedTotal => GetCordageField<NativeDBMoney>();
		/// <summary>
		/// Changing the list returned here does not change the order; assign a list instead.
		/// </summary>
		public List<string> Tags { get => GetCordageField<List<string>>(); set => Set(value); }
		public List<NativeDBLong> ParentOrderIds => GetCordageField<List<NativeDBLong>>();
		public List<NativeDBLong> ChildOrderIds => GetCordageField<List<NativeDBLong>>();
		public bool? UspsAddressServiceRequested { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? UspsFlatRate { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? UspsNoWeekendDelivery { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? UspsNoHolidayDelivery { get => GetCordageField<bool?>(); set => Set(value); }
		public string AsendiaIncoterm { get => GetCordageField<string>(); set => Set(value); }

		public string FedExReferenceType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExReferenceValue { get => GetCordageField<string>(); set => Set(value); }
		public string FedExDropOffType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExShippingChargesPayor { get => GetCordageField<string>(); set => Set(value); }
		public string FedExRecipientAccountNumber { get => GetCordageField<string>(); set => Set(value); }
		public string FedExCODRecipientTaxIDType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExCODRecipientTaxID { get => GetCordageField<string>(); set => Set(value); }
		public bool? FedExAlcohol { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExDangerousGoods { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExDangerousGoodsAccessible { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExDangerousGoodsCargoAircraftOnly { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExHoldAtFedexLocation { get => GetCordageField<bool?>(); set => Set(value); }
		public string FedExHoldAtFedexLocationCompany { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationNameFirst { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationNameLast { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationContactPhone { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationAddress { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationCity { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationState { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationZip { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationCountry { get => GetCordageField<string>(); set => Set(value); }
		public string FedExHoldAtFedexLocationLocationPhone { get => GetCordageField<string>(); set => Set(value); }
		public bool? FedExInsideDelivery { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExInternationalBroker { get => GetCordageField<bool?>(); set => Set(value); }
		public string FedExInternationalBrokerAccountNumber { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalBrokerTaxID { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalBrokerTaxIDType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalShipperTaxID { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalShipperTaxIDType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalRecipientTaxID { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalRecipientTaxIDType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalRecipientCustomsIDType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalRecipientCustomsID { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalImporterAccountNumber { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalImporterTaxID { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalImporterTaxIDType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalDutiesPayor { get => GetCordageField<string>(); set => Set(value); }
		public bool? FedExInternationalFreightPackingListEnclosed { get => GetCordageField<bool?>(); set => Set(value); }
		public NativeDBInt FedExInternationalFreightShippersLoadAndCount { get => GetCordageField<NativeDBInt>(); set => Set(value); }
		public string FedExInternationalFreightBookingConfirmationNumber { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalInsuranceCharges { get => GetCordageField<string>(); set => Set(value); }
		public bool? FedExInternationalCommercialInvoice { get => GetCordageField<bool?>(); set => Set(value); }
		public string FedExInternationalCommercialInvoiceContentType { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalCommercialInvoiceTermsOfSale { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalCommercialInvoiceFreightCharge { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalCommercialInvoiceTaxesMiscCharge { get => GetCordageField<string>(); set => Set(value); }
		public bool? FedExInternationalNaftaCertificateOfOrigin { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExInternationalExportLicense { get => GetCordageField<bool?>(); set => Set(value); }
		public string FedExInternationalExportLicenseNumber { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalB13AFormFillingOption { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalB13AFormStatementData { get => GetCordageField<string>(); set => Set(value); }
		public string FedExInternationalB13AFormPermitNumber { get => GetCordageField<string>(); set => Set(value); }
		public bool? FedExInternationalCertificateOfOrigin { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExInternationalDocumentsOfNoCommercialValue { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExElectronicTradeDocuments { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExSaturdayDelivery { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExSaturdayPickup { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExReturn { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExEmailLabel { get => GetCordageField<bool?>(); set => Set(value); }
		public string FedExRMAReason { get => GetCordageField<string>(); set => Set(value); }
		public bool? FedExEmailNotificationsNotifyRecipient { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExEmailNotificationsNotifyShipper { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? FedExEmailNotificationsNotifyBroker { get => GetCordageField<bool?>(); set => Set(value); }
		public string FedExEmailNotificationsNotifyOtherEmail { get => GetCordageField<string>(); set => Set(value); }
		/// <summary>
		/// Carrier flags are bool?, so null stands for a flag that is not set, apart from false.
		/// </summary>
		public bool? UspsBypassAddressValidation { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? DhlCustomsDeclarable { get => GetCordageField<bool?>(); set => Set(value); }
		/// <summary>
		/// Backed by the lambda pair in the static constructor that converts between DBDate and
		/// DateTime?.
		/// </summary>
		public DateTime? FedExInternationalExportLicenseDate { get => GetCordageField<DateTime?>(); set => Set(value); }

		public string UpsInternationalCommercialInvoiceContentType { get => GetCordageField<string>(); set => Set(value); }
		public string UpsInternationalSEDFilingOption { get => GetCordageField<string>(); set => Set(value); }
		public string UpsInternationalSEDInBondCode { get => GetCordageField<string>(); set => Set(value); }
		public string UpsInternationalSEDLicenseExceptionCode { get => GetCordageField<string>(); set => Set(value); }
		/// <summary>
		/// Backed by the lambda pairs that convert between DBTimeOfDay and TimeSpan?.
		/// </summary>
		public TimeSpan? UpsOnCallPickupEarliestTimeReady { get => GetCordageField<TimeSpan?>(); set => Set(value); }
		public TimeSpan? UpsOnCallPickupLatestTimeReady { get => GetCordageField<TimeSpan?>(); set => Set(value); }
		public string UpsOnCallPickupLocation { get => GetCordageField<string>(); set => Set(value); }
		public string UpsOnCallPickupSuiteOrRoom { get => GetCordageField<string>(); set => Set(value); }
		public string UpsOnCallPickupFloor { get => GetCordageField<string>(); set => Set(value); }
		public string UpsOnCallPickupContactName { get => GetCordageField<string>(); set => Set(value); }
		public string UpsOnCallPickupContactPhone { get => GetCordageField<string>(); set => Set(value); }
		public bool? UpsSaturdayDelivery { get => GetCordageField<bool?>(); set => Set(value); }
		public bool? UpsQuantumViewOverride { get => GetCordageField<bool?>(); set => Set(value); }
		public string UpsQuantumViewNotificationEmails { get => GetCordageField<string>(); set => Set(value); }

		#endregion

		#region Addresses

		/// <summary>
		/// Address properties name the address by AddressType and the field inside it by a fixed
		/// string, and AddressFieldsMapper does the reading and writing. A write to an order that
		/// is not editable is dropped without a notice.
		/// </summary>
		public string ShipToCompany { get => GetAddress<string>(AddressType.ShipTo, "Company"); set => SetAddress(AddressType.ShipTo, "Company", value); }
		public string ShipToName { get => GetAddress<string>(AddressType.ShipTo, "Name"); set => SetAddress(AddressType.ShipTo, "Name", value); }
		public string ShipToAddress1 { get => GetAddress<string>(AddressType.ShipTo, "Address1"); set => SetAddress(AddressType.ShipTo, "Address1", value); }
		public string ShipToAddress2 { get => GetAddress<string>(AddressType.ShipTo, "Address2"); set => SetAddress(AddressType.ShipTo, "Address2", value); }
		public string ShipToCity { get => GetAddress<string>(AddressType.ShipTo, "City"); set => SetAddress(AddressType.ShipTo, "City", value); }
		public string ShipToState { get => GetAddress<string>(AddressType.ShipTo, "State"); set => SetAddress(AddressType.ShipTo, "State", value); }
		public string ShipToZip { get => GetAddress<string>(AddressType.ShipTo, "Zip"); set => SetAddress(AddressType.ShipTo, "Zip", value); }
		public string ShipToCountry { get => GetAddress<string>(AddressType.ShipTo, "Country"); set => SetAddress(AddressType.ShipTo, "Country", value); }
		public string ShipToPhone { get => GetAddress<string>(AddressType.ShipTo, "Phone"); set => SetAddress(AddressType.ShipTo, "Phone", value); }
		public string ShipToEmail { get => GetAddress<string>(AddressType.ShipTo, "Email"); set => SetAddress(AddressType.ShipTo, "Email", value); }
		public bool? ShipToResidential { get => GetAddress<bool?>(AddressType.ShipTo, "Residential"); set => SetAddress(AddressType.ShipTo, "Residential", value); }
		/// <summary>
		/// Whitespace-only text counts as not set, so a company of "  " gives false.
		/// </summary>
		public bool ShipToIsCompanySet => !string.IsNullOrWhiteSpace(ShipToCompany);
		public bool ShipToIsNameSet => !string.IsNullOrWhiteSpace(ShipToName);
		public bool ShipToIsAddressSet => !string.IsNullOrWhiteSpace(ShipToAddress1);
		public bool ShipToIsCitySet => !string.IsNullOrWhiteSpace(ShipToCity);
		/// <summary>
		/// The contact counts as set when either the phone or the email has text.
		/// </summary>
		public bool ShipToIsContactSet => !string.IsNullOrWhiteSpace(ShipToPhone) || !string.IsNullOrWhiteSpace(ShipToEmail);
		/// <summary>
		/// Any value, false included, counts as set; only null does not.
		/// </summary>
		public bool ShipToIsResidentialSet => ShipToResidential.HasValue;

		/// <summary>
		/// Same layout as the ship-to address, on the billing address object.
		/// </summary>
		public string BillToCompany { get => GetAddress<string>(AddressType.BillTo, "Company"); set => SetAddress(AddressType.BillTo, "Company", value); }
		public string BillToName { get => GetAddress<string>(AddressType.BillTo, "Name"); set => SetAddress(AddressType.BillTo, "Name", value); }
		public string BillToAddress1 { get => GetAddress<string>(AddressType.BillTo, "Address1"); set => SetAddress(AddressType.BillTo, "Address1", value); }
		public string BillToAddress2 { get => GetAddress<string>(AddressType.BillTo, "Address2"); set => SetAddress(AddressType.BillTo, "Address2", value); }
		public string BillToCity { get => GetAddress<string>(AddressType.BillTo, "City"); set => SetAddress(AddressType.BillTo, "City", value); }
		public string BillToState { get => GetAddress<string>(AddressType.BillTo, "State"); set => SetAddress(AddressType.BillTo, "State", value); }
		public string BillToZip { get => GetAddress<string>(AddressType.BillTo, "Zip"); set => SetAddress(AddressType.BillTo, "Zip", value); }
		public string BillToCountry { get => GetAddress<string>(AddressType.BillTo, "Country"); set => SetAddress(AddressType.BillTo, "Country", value); }
		public string BillToPhone { get => GetAddress<string>(AddressType.BillTo, "Phone"); set => SetAddress(AddressType.BillTo, "Phone", value); }
		public string BillToEmail { get => GetAddress<string>(AddressType.BillTo, "Email"); set => SetAddress(AddressType.BillTo, "Email", value); }
		public bool? BillToResidential { get => GetAddress<bool?>(AddressType.BillTo, "Residential"); set => SetAddress(AddressType.BillTo, "Residential", value); }
		public bool BillToIsCompanySet => !string.IsNullOrWhiteSpace(BillToCompany);
		public bool BillToIsNameSet => !string.IsNullOrWhiteSpace(BillToName);
		public bool BillToIsAddressSet => !string.IsNullOrWhiteSpace(BillToAddress1);
		public bool BillToIsCitySet => !string.IsNullOrWhiteSpace(BillToCity);
		public bool BillToIsContactSet => !string.IsNullOrWhiteSpace(BillToPhone) || !string.IsNullOrWhiteSpace(BillToEmail);
		public bool BillToIsResidentialSet => BillToResidential.HasValue;

		/// <summary>
		/// The ship-from and alternate ship-from addresses are optional on the engine order.
		/// Reading one that is missing finds nothing set, and writing depends on the mapper asking
		/// for it to be created.
		/// </summary>
		public string ShipFromCompany { get => GetAddress<string>(AddressType.ShipFrom, "Company"); set => SetAddress(AddressType.ShipFrom, "Company", value); }
		public string ShipFromName { get => GetAddress<string>(AddressType.ShipFrom, "Name"); set => SetAddress(AddressType.ShipFrom, "Name", value); }
		public string ShipFromAddress1 { get => GetAddress<string>(AddressType.ShipFrom, "Address1"); set => SetAddress(AddressType.ShipFrom, "Address1", value); }
		public string ShipFromAddress2 { get => GetAddress<string>(AddressType.ShipFrom, "Address2"); set => SetAddress(AddressType.ShipFrom, "Address2", value); }
		public string ShipFromCity { get => GetAddress<string>(AddressType.ShipFrom, "City"); set => SetAddress(AddressType.ShipFrom, "City", value); }
		public string ShipFromState { get => GetAddress<string>(AddressType.ShipFrom, "State"); set => SetAddress(AddressType.ShipFrom, "State", value); }
		public string ShipFromZip { get => GetAddress<string>(AddressType.ShipFrom, "Zip"); set => SetAddress(AddressType.ShipFrom, "Zip", value); }
		public string ShipFromCountry { get => GetAddress<string>(AddressType.ShipFrom, "Country"); set => SetAddress(AddressType.ShipFrom, "Country", value); }
		public string ShipFromPhone { get => GetAddress<string>(AddressType.ShipFrom, "Phone"); set => SetAddress(AddressType.ShipFrom, "Phone", value); }
		public string ShipFromEmail { get => GetAddress<string>(AddressType.ShipFrom, "Email"); set => SetAddress(AddressType.ShipFrom, "Email", value); }
		public bool? ShipFromResidential { get => GetAddress<bool?>(AddressType.ShipFrom, "Residential"); set => SetAddress(AddressType.ShipFrom, "Residential", value); }
		public bool ShipFromIsCompanySet => !string.IsNullOrWhiteSpace(ShipFromCompany);
		public bool ShipFromIsNameSet => !string.IsNullOrWhiteSpace(ShipFromName);
		public bool ShipFromIsAddressSet => !string.IsNullOrWhiteSpace(ShipFromAddress1);
		public bool ShipFromIsCitySet => !string.IsNullOrWhiteSpace(ShipFromCity);
		public bool ShipFromIsContactSet => !string.IsNullOrWhiteSpace(ShipFromPhone) || !string.IsNullOrWhiteSpace(ShipFromEmail);
		public bool ShipFromIsResidentialSet => ShipFromResidential.HasValue;

		public string AlternateShipFromCompany { get => GetAddress<string>(AddressType.AlternateShipFrom, "Company"); set => SetAddress(AddressType.AlternateShipFrom, "Company", value); }
		public string AlternateShipFromName { get => GetAddress<string>(AddressType.AlternateShipFrom, "Name"); set => SetAddress(AddressType.AlternateShipFrom, "Name", value); }
		public string AlternateShipFromAddress1 { get => GetAddress<string>(AddressType.AlternateShipFrom, "Address1"); set => SetAddress(AddressType.AlternateShipFrom, "Address1", value); }
		public string AlternateShipFromAddress2 { get => GetAddress<string>(AddressType.AlternateShipFrom, "Address2"); set => SetAddress(AddressType.AlternateShipFrom, "Address2", value); }
		public string AlternateShipFromCity { get => GetAddress<string>(AddressType.AlternateShipFrom, "City"); set => SetAddress(AddressType.AlternateShipFrom, "City", value); }
		public string AlternateShipFromState { get => GetAddress<string>(AddressType.AlternateShipFrom, "State"); set => SetAddress(AddressType.AlternateShipFrom, "State", value); }
		public string AlternateShipFromZip { get => GetAddress<string>(AddressType.AlternateShipFrom, "Zip"); set => SetAddress(AddressType.AlternateShipFrom, "Zip", value); }
		public string AlternateShipFromCountry { get => GetAddress<string>(AddressType.AlternateShipFrom, "Country"); set => SetAddress(AddressType.AlternateShipFrom, "Country", value); }
		public string AlternateShipFromPhone { get => GetAddress<string>(AddressType.AlternateShipFrom, "Phone"); set => SetAddress(AddressType.AlternateShipFrom, "Phone", value); }
		public string AlternateShipFromEmail { get => GetAddress<string>(AddressType.AlternateShipFrom, "Email"); set => SetAddress(AddressType.AlternateShipFrom, "Email", value); }
		public bool? AlternateShipFromResidential { get => GetAddress<bool?>(AddressType.AlternateShipFrom, "Residential"); set => SetAddress(AddressType.AlternateShipFrom, "Residential", value); }
		public bool AlternateShipFromIsCompanySet => !string.IsNullOrWhiteSpace(AlternateShipFromCompany);
		public bool AlternateShipFromIsNameSet => !string.IsNullOrWhiteSpace(AlternateShipFromName);
		public bool AlternateShipFromIsAddressSet => !string.IsNullOrWhiteSpace(AlternateShipFromAddress1);
		public bool AlternateShipFromIsCitySet => !string.IsNullOrWhiteSpace(AlternateShipFromCity);
		public bool AlternateShipFromIsContactSet => !string.IsNullOrWhiteSpace(AlternateShipFromPhone) || !string.IsNullOrWhiteSpace(AlternateShipFromEmail);
		public bool AlternateShipFromIsResidentialSet => AlternateShipFromResidential.HasValue;

		/// <summary>
		/// The broker, importer and COD recipient addresses split the name into NameFirst and
		/// NameLast and add a Validated flag, which the other address types' properties do not
		/// expose.
		/// </summary>
		public string FedExInternationalBrokerAddressCompany { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "Company"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Company", value); }
		public string FedExInternationalBrokerAddressNameFirst { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "NameFirst"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "NameFirst", value); }
		public string FedExInternationalBrokerAddressNameLast { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "NameLast"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "NameLast", value); }
		public string FedExInternationalBrokerAddressAddress1 { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "Address1"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Address1", value); }
		public string FedExInternationalBrokerAddressAddress2 { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "Address2"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Address2", value); }
		public string FedExInternationalBrokerAddressCity { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "City"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "City", value); }
		public string FedExInternationalBrokerAddressState { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "State"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "State", value); }
		public string FedExInternationalBrokerAddressZip { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "Zip"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Zip", value); }
		public string FedExInternationalBrokerAddressCountry { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "Country"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Country", value); }
		public string FedExInternationalBrokerAddressPhone { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "Phone"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Phone", value); }
		public string FedExInternationalBrokerAddressEmail { get => GetAddress<string>(AddressType.FedExInternationalBrokerAddress, "Email"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Email", value); }
		public bool? FedExInternationalBrokerAddressResidential { get => GetAddress<bool?>(AddressType.FedExInternationalBrokerAddress, "Residential"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Residential", value); }
		public bool? FedExInternationalBrokerAddressValidated { get => GetAddress<bool?>(AddressType.FedExInternationalBrokerAddress, "Validated"); set => SetAddress(AddressType.FedExInternationalBrokerAddress, "Validated", value); }

		public string FedExInternationalImporterAddressCompany { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "Company"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Company", value); }
		public string FedExInternationalImporterAddressNameFirst { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "NameFirst"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "NameFirst", value); }
		public string FedExInternationalImporterAddressNameLast { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "NameLast"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "NameLast", value); }
		public string FedExInternationalImporterAddressAddress1 { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "Address1"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Address1", value); }
		public string FedExInternationalImporterAddressAddress2 { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "Address2"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Address2", value); }
		public string FedExInternationalImporterAddressCity { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "City"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "City", value); }
		public string FedExInternationalImporterAddressState { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "State"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "State", value); }
		public string FedExInternationalImporterAddressZip { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "Zip"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Zip", value); }
		public string FedExInternationalImporterAddressCountry { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "Country"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Country", value); }
		public string FedExInternationalImporterAddressPhone { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "Phone"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Phone", value); }
		public string FedExInternationalImporterAddressEmail { get => GetAddress<string>(AddressType.FedExInternationalImporterAddress, "Email"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Email", value); }
		public bool? FedExInternationalImporterAddressResidential { get => GetAddress<bool?>(AddressType.FedExInternationalImporterAddress, "Residential"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Residential", value); }
		public bool? FedExInternationalImporterAddressValidated { get => GetAddress<bool?>(AddressType.FedExInternationalImporterAddress, "Validated"); set => SetAddress(AddressType.FedExInternationalImporterAddress, "Validated", value); }

		public string FedExCODRecipientCompany { get => GetAddress<string>(AddressType.FedExCODRecipient, "Company"); set => SetAddress(AddressType.FedExCODRecipient, "Company", value); }
		public string FedExCODRecipientNameFirst { get => GetAddress<string>(AddressType.FedExCODRecipient, "NameFirst"); set => SetAddress(AddressType.FedExCODRecipient, "NameFirst", value); }
		public string FedExCODRecipientNameLast { get => GetAddress<string>(AddressType.FedExCODRecipient, "NameLast"); set => SetAddress(AddressType.FedExCODRecipient, "NameLast", value); }
		public string FedExCODRecipientAddress1 { get => GetAddress<string>(AddressType.FedExCODRecipient, "Address1"); set => SetAddress(AddressType.FedExCODRecipient, "Address1", value); }
		public string FedExCODRecipientAddress2 { get => GetAddress<string>(AddressType.FedExCODRecipient, "Address2"); set => SetAddress(AddressType.FedExCODRecipient, "Address2", value); }
		public string FedExCODRecipientCity { get => GetAddress<string>(AddressType.FedExCODRecipient, "City"); set => SetAddress(AddressType.FedExCODRecipient, "City", value); }
		public string FedExCODRecipientState { get => GetAddress<string>(AddressType.FedExCODRecipient, "State"); set => SetAddress(AddressType.FedExCODRecipient, "State", value); }
		public string FedExCODRecipientZip { get => GetAddress<string>(AddressType.FedExCODRecipient, "Zip"); set => SetAddress(AddressType.FedExCODRecipient, "Zip", value); }
		public string FedExCODRecipientCountry { get => GetAddress<string>(AddressType.FedExCODRecipient, "Country"); set => SetAddress(AddressType.FedExCODRecipient, "Country", value); }
		public string FedExCODRecipientPhone { get => GetAddress<string>(AddressType.FedExCODRecipient, "Phone"); set => SetAddress(AddressType.FedExCODRecipient, "Phone", value); }
		public string FedExCODRecipientEmail { get => GetAddress<string>(AddressType.FedExCODRecipient, "Email"); set => SetAddress(AddressType.FedExCODRecipient, "Email", value); }
		public bool? FedExCODRecipientResidential { get => GetAddress<bool?>(AddressType.FedExCODRecipient, "Residential"); set => SetAddress(AddressType.FedExCODRecipient, "Residential", value); }
		public bool? FedExCODRecipientValidated { get => GetAddress<bool?>(AddressType.FedExCODRecipient, "Validated"); set => SetAddress(AddressType.FedExCODRecipient, "Validated", value); }

		#endregion

		#region Grid columns

		/// <summary>
		/// Grid columns are worked out on every read and never stored, so each reflects the wrapped
		/// order and BoxItems as they are at that moment.
		/// </summary>
		public string ImportTimeString => ImportTime.UnixTimeToString();
		public string ImportTimeDateOnly => DateOnly(ImportTime);
		public string ImportTimeTimeOnly => TimeOnly(ImportTime);
		/// <summary>
		/// Yes when an import time is set at all, whatever its value.
		/// </summary>
		public string Imported => ImportTime.IsSet.ToYesNoString();
		/// <summary>
		/// Built from OrderDateValue, so an order date of 0 gives empty cells rather than a date at
		/// the epoch.
		/// </summary>
		public string OrderDateDateOnly => DateOnly(OrderDateValue);
		public string OrderDateTimeOnly => TimeOnly(OrderDateValue);
		/// <summary>
		/// The full ship date and time as one string; ShipDate and ShipTime show the parts
		/// separately.
		/// </summary>
		public string ShipTimeAndDateString => ShipTimeAndDate.UnixTimeToString();
		public string ShipDate => DateOnly(ShipTimeAndDate);
		public string ShipTime => TimeOnly(ShipTimeAndDate);
		/// <summary>
		/// Only the date part of the future ship date is shown.
		/// </summary>
		public string FutureShipDateString => DateOnly(FutureShipDate);
		public string ShippedString => Shipped.ToYesNoString();
		/// <summary>
		/// Reads the ship-to Validated flag directly. The result is null when the flag is unset, so
		/// the cell stays empty instead of showing no.
		/// </summary>
		public string ValidatedString => GetAddress<bool?>(AddressType.ShipTo, "Validated")?.ToYesNoString();
		/// <summary>
		/// A cancelled billing status wins over any shipping status.
		/// </summary>
		public string Status => IsCanceled ? "Cancelled" : ShippingStatus;
		/// <summary>
		/// Yes only when the order is not shipped, not cancelled and not on hold. An OnHold that is
		/// null or unset counts as not on hold. For example, an unshipped, active order whose
		/// OnHold was never set shows yes, and the same order put on hold shows no.
		/// </summary>
		public string ShipIt => (!Shipped && !IsCanceled && !(OnHold?.AsBoolean(false) ?? false)).ToYesNoString();
		public string ShipTo => ShipToName;
		public string BillTo => BillToName;
		/// <summary>
		/// Null when no order is wrapped, like the other engine-backed columns here.
		/// </summary>
		public string SourceAccount => WrappedValue?.getSourceAccount().safeToString();
		/// <summary>
		/// Shipper and ShippingMethod ask the engine's order service for the effective carrier and
		/// ship type, instead of reading the stored ShipVia and ShipType. Both are null without a
		/// wrapped order.
		/// </summary>
		public string Shipper => WrappedValue == null ? null : com.nortetor.orders.CoreOrderService.getEffectiveShipViaProvider(WrappedValue).safeToString();
		public string ShippingMethod => WrappedValue == null ? null : com.nortetor.orders.CoreOrderService.getEffectiveShipType(WrappedValue).safeToString();
		public string ShipperAccount => WrappedValue?.getShipperAccountName().safeToString();
		/// <summary>
		/// The amount and its currency are separate columns read from the same engine money value.
		/// </summary>
		public string BilledShipCost => WrappedValue?.getBilledShipCost().ToNative().ToString();
		public string BillShipCostCurrency => WrappedValue?.getBilledShipCost().safeGetCurrency();
		public string ShipCostCurrency => WrappedValue?.getShipCost().safeGetCurrency();
		/// <summary>
		/// Uses the Total property, so its text follows NativeDBMoney.ToString; TotalSaleCurrency
		/// reads the currency from the engine value.
		/// </summary>
		public string TotalSale => Total?.ToString();
		public string TotalSaleCurrency => WrappedValue?.getTotal().safeGetCurrency();
		/// <summary>
		/// The print and packing-slip columns show the engine's dates as text.
		/// </summary>
		public string PrintStatus => WrappedValue?.getPrintDate().safeToString();
		public string PackingSlipCreateStatus => WrappedValue?.getPackingSlipCreateDate().safeToString();
		/// <summary>
		/// Box columns join one value per box with ", " and skip boxes whose value is unset, so
		/// positions in the text need not line up with boxes. Three boxes where only the first and
		/// third are insured give two values.
		/// </summary>
		public string InsuranceValue => Join(BoxItems.Select(b => b.InsuranceValue?.ToString()));
		public string InsuranceValueCurrency => Join(BoxItems.Select(b => b.InsuranceValue?.CordageValue.safeGetCurrency()));
		public string _3rdPartyInsuranceID => Join(BoxItems.Select(b => b.InsuranceTransactionId));
		public string _3rdPartyInsuranceStatus => Join(BoxItems.Select(b => b.InsuranceStatus));
		public string DeliveryConfirmation => Join(BoxItems.Select(b => b.DeliveryConfirmation));
		/// <summary>
		/// Yes when any box's delivery confirmation contains "Signature" in any letter case;
		/// AdultSignatureRequired does the same with "Adult". A confirmation text holding both
		/// words counts for both columns.
		/// </summary>
		public string SignatureRequired => BoxItems.Any(b => b.DeliveryConfirmation.ContainsIgnoreCase("Signature")).ToYesNoString();
		public string AdultSignatureRequired => BoxItems.Any(b => b.DeliveryConfirmation.ContainsIgnoreCase("Adult")).ToYesNoString();
		public string TrackingNumbers => Join(BoxItems.Select(b => b.TrackingNumber));
		public string OverrideWeight => Join(BoxItems.Select(b => b.OverrideWeight?.ToString()));
		/// <summary>
		/// The sum of the boxes' own total weights, with unset weights skipped.
		/// </summary>
		public string CalculatedWeight => TotalWeight.ToString();
		/// <summary>
		/// For each box, a set override weight replaces the box's total weight before summing. A
		/// box with an override of 3 lb and a total of 2 lb, plus a box with no override and a
		/// total of 4 lb, gives 3 + 4 = 7 lb.
		/// </summary>
		public string WeightAuto => SumWeights(BoxItems.Select(b => b.OverrideWeight?.IsSet == true ? b.OverrideWeight : b.TotalWeight)).ToString();
		/// <summary>
		/// The total is converted to ounces and rounded to a whole number first. LbsandOz keeps the
		/// ounces left over and LbsandOzLbsPart keeps the whole pounds: 37.4 oz rounds to 37, so
		/// the columns read 5 (37 % 16) and 2 (37 / 16). Both are null when no box weight is set.
		/// </summary>
		public string LbsandOz => TotalWeight.IsSet ? ((int)Math.Round(TotalWeight.CordageValue.doubleValue(DBWeight.Unit.OZ)) % 16).ToString() : null;
		public string LbsandOzLbsPart => TotalWeight.IsSet ? ((int)Math.Round(TotalWeight.CordageValue.doubleValue(DBWeight.Unit.OZ)) / 16).ToString() : null;
		/// <summary>
		/// Counts units, not lines: the quantities of every item in every box are added, and an
		/// item with no quantity adds 0.
		/// </summary>
		public int ItemsNumber => Items.Sum(i => i.Quantity?.AsInt() ?? 0);
		/// <summary>
		/// Item columns flatten the items of all boxes in box order and join their values; unset
		/// values are skipped by Join.
		/// </summary>
		public string PartNumbers => Join(Items.Select(i => i.PartNumber?.ToString(null)));
		public string ProductDescriptions => Join(Items.Select(i => i.Description?.ToString(null)));
		public string ProductCondition => Join(Items.Select(i => i.Condition?.ToString(null)));
		public string ProductLink => Join(Items.Select(i => i.Link?.ToString(null)));
		public string UnitPrice => Join(Items.Select(i => i.UnitPrice?.ToString()));
		public string UnitWeight => Join(Items.Select(i => i.Weight?.ToString()));
		public string CalculatedPickLocations => Join(Items.Select(i => i.PickLocation?.ToString(null)));
		/// <summary>
		/// The same text as CalculatedPickLocations, under a second column name.
		/// </summary>
		public string PickLocationsAuto => CalculatedPickLocations;

		/// <summary>
		/// An order date of 0 becomes an unset value, so the date columns show nothing; a missing
		/// wrapped order gives the same.
		/// </summary>
		private NativeDBLong OrderDateValue => WrappedValue == null || WrappedValue.getOrderDate() == 0 ? new NativeDBLong() : new NativeDBLong(WrappedValue.getOrderDate());

		/// <summary>
		/// Used by CalculatedWeight and by the pound-and-ounce columns.
		/// </summary>
		private NativeDBWeight TotalWeight => SumWeights(BoxItems.Select(b => b.TotalWeight));

		/// <summary>
		/// All items across all visible boxes, in box order.
		/// </summary>
		private IEnumerable<OrderItem> Items => BoxItems.SelectMany(b => b.OrderItems);

		/// <summary>
		/// Null for a null or unset value; otherwise the date in the current culture's short form.
		/// TimeOnly below does the same with the short time form.
		/// </summary>
		private static string DateOnly(NativeDBLong value) => value?.IsSet == true ? value.AsDateTimeForce().ToShortDateString() : null;

		private static string TimeOnly(NativeDBLong value) => value?.IsSet == true ? value.AsDateTimeForce().ToShortTimeString() : null;

		/// <summary>
		/// The set weights added up; unset when none is set.
		/// </summary>
		private static NativeDBWeight SumWeights(IEnumerable<NativeDBWeight> weights) =>
			weights.Aggregate(new NativeDBWeight(), (sum, weight) => weight?.IsSet == true ? (sum.IsSet ? sum + weight : weight) : sum);

		/// <summary>
		/// Set values joined by ", "; null when none is set.
		/// </summary>
		private static string Join(IEnumerable<string> values)
		{
			// Null and empty strings are dropped before joining. For "A", null, "" and "B" the
			// result is "A, B", and when nothing is left the result is null, not an empty string.
			var set = values.Where(v => !string.IsNullOrEmpty(v)).ToList();
			return set.Count == 0 ? null : string.Join(", ", set);
		}

		#endregion

		#region Boxes

		/// <summary>
		/// The visible boxes of the order, kept in step with it by UpdateBoxItems.
		/// </summary>
		public BulkObservableCollection<Box> BoxItems { get; } = new BulkObservableCollection<Box>();

		/// <summary>
		/// The count of visible boxes; its change notice is raised by UpdateBoxItems when asked.
		/// </summary>
		public int Boxes => BoxItems.Count;

		/// <summary>
		/// Rebuilds BoxItems from the wrapped order, keeping the wrappers of boxes still there and
		/// refreshing their items. With raiseBoxesChanged, "Boxes" is raised afterwards.
		/// </summary>
		public void UpdateBoxItems(bool raiseBoxesChanged)
		{
			// Without a wrapped order, the list of boxes is empty, so BoxItems is emptied.
			var boxes = WrappedValue?.getVisibleBoxes() ?? new OrderBox[0];
			// An existing wrapper is kept when its CordageBox == the engine box, so Box objects,
			// and bindings to them, outlive a rebuild; only boxes without a wrapper get a new one.
			var wrappers = boxes.Select(box => BoxItems.FirstOrDefault(w => w.CordageBox == box) ?? new Box(box)).ToList();
			// Every wrapper, reused or new, refreshes its items, since the items inside a box can
			// change while the set of boxes stays the same.
			wrappers.ForEach(box => box.UpdateItems());
			// ResetTo runs only when the boxes differ in number, identity or order, so an
			// unchanged order raises no collection reset.
			if (!wrappers.SequenceEqual(BoxItems))
			{
				// The whole collection is replaced in one step instead of item by item.
				BoxItems.ResetTo(wrappers);
			}

			// Callers that changed the boxes pass true. The notice goes through OnPropertyChanged
			// and so also reaches OrderBuffer.
			if (raiseBoxesChanged)
			{
				OnPropertyChanged(nameof(Boxes));
			}
		}

		/// <summary>
		/// Adds a box holding one blank item.
		/// </summary>
		public void AddEmptyBox()
		{
			// Needs a wrapped order, because WrappedValue is used without a null check. The engine
			// adds the box and its blank item first, and the rebuild then picks both up and raises
			// Boxes.
			WrappedValue.addBox().addBlankItem();
			UpdateBoxItems(true);
		}

		public void AddEmptyBoxWithoutItem()
		{
			// Same as AddEmptyBox, but the new box starts with no items.
			WrappedValue.addBox();
			UpdateBoxItems(true);
		}

		public void RemoveBox(Box box)
		{
			// The engine removes the box by its CordageBox, and the rebuild then drops the box's
			// wrapper from BoxItems.
			WrappedValue.removeBox(box.CordageBox);
			UpdateBoxItems(true);
		}

		/// <summary>
		/// Moves the boxes into a new order split from this one; the new order is created by the
		/// online service and buffered. Null when the order could not be split.
		/// </summary>
		public Order Split(List<Box> boxes)
		{
			// The engine's order service does the split from the wrapped order and the chosen
			// engine boxes.
			var splitOrder = com.nortetor.orders.CoreOrderService.split(WrappedValue, boxes.Select(box => box.CordageBox).ToArray());
			if (splitOrder == null)
			{
				// When the split gives no order, BoxItems is left as it was and no notice is
				// raised.
				return null;
			}

			// The moved boxes have left this order, so BoxItems is rebuilt before the new order is
			// buffered and its wrapper returned.
			UpdateBoxItems(true);
			return OrderBuffer.Instance.Rebuffer(splitOrder);
		}

		#endregion

		/// <summary>
		/// Every change, whether made here or reported by the engine, is offered to the buffer,
		/// which has the order saved when it is dirty.
		/// </summary>
		public override void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			// The base notice is raised first and the buffer is asked after, so listeners see the
			// change before a save is requested. UpdateBoxItems(true) and SetAddress also come
			// through here.
			base.OnPropertyChanged(propertyName);
			OrderBuffer.Instance.RequestUpdate(this);
		}

		private void Set<T>(T value, [CallerMemberName] string propertyName = "")
		{
			// SetCordageField stores the value before the notice is raised, so listeners that read
			// the property get the new value.
			SetCordageField(value, propertyName);
			OnPropertyChanged(propertyName);
		}

		private T GetAddress<T>(AddressType type, string addressPropertyName)
		{
			// Reads go through AddressFieldsMapper with the wrapped order, the address type and
			// the sub-field name.
			return AddressFieldsMapper.GetValue<T>(WrappedValue, type, addressPropertyName);
		}

		private void SetAddress<T>(AddressType type, string addressPropertyName, T value, [CallerMemberName] string propertyName = "")
		{
			// A write to an order that is not editable is dropped without raising a notice, so the
			// buffer is not asked to save.
			if (!IsEditable)
			{
				return;
			}

			AddressFieldsMapper.SetValue(WrappedValue, type, addressPropertyName, value);
			// The notice carries the calling property's name, such as ShipToCity, not the
			// sub-field name.
			OnPropertyChanged(propertyName);
		}

		/// <summary>
		/// Gives ToNative a null unless the engine value is a DBString.
		/// </summary>
		private static NativeDBString Str(DBType value) => (value as DBString).ToNative();
	}

	/// <summary>
	/// Maps an AddressType to the engine order's address object of that type.
	/// </summary>
	internal static class CordageOrderAddressExtensions
	{
		/// <summary>
		/// The order's address of that type. Where the order has none yet, create attaches a new
		/// one; otherwise an empty address not attached to the order is given, so reads find
		/// nothing set.
		/// </summary>
		public static com.nortetor.orders.OrderAddress GetAddressObject(this CordageOrder order, AddressType type, bool create)
		{
			switch (type)
			{
				// Shipping and billing addresses are returned as the engine order gives them, with
				// no creation step, so create has no effect for them.
				case AddressType.ShipTo:
					return order.getShippingAddress();
				case AddressType.BillTo:
					return order.getBillingAddress();
				case AddressType.ShipFrom:
					// The optional addresses go through Attached, which decides whether a missing
					// one is created on the order.
					return Attached(order.getFromAddress(), order.setFromAddress, create);
				case AddressType.AlternateShipFrom:
					return Attached(order.getAlternateFromAddress(), order.setAlternateFromAddress, create);
				case AddressType.FedExInternationalBrokerAddress:
					return Attached(order.getBrokerAddress(), order.setBrokerAddress, create);
				case AddressType.FedExInternationalImporterAddress:
					return Attached(order.getImporterAddress(), order.setImporterAddress, create);
				case AddressType.FedExCODRecipient:
					return Attached(order.getCodRecipientAddress(), order.setCodRecipientAddress, create);
				default:
					// Any other AddressType is not held by an order and raises
					// ArgumentOutOfRangeException.
					throw new ArgumentOutOfRangeException(nameof(type), type, "The order holds no address of this type.");
			}
		}

		private static com.nortetor.orders.OrderAddress Attached(com.nortetor.orders.OrderAddress address, Action<com.nortetor.orders.OrderAddress> attach, bool create)
		{
			// An address already on the order is returned, whatever create says.
			if (address != null)
			{
				return address;
			}

			// A fresh address is made when the order has none.
			address = new com.nortetor.orders.OrderAddress();
			if (create)
			{
				// Only with create is the new address set on the order. Without it, the caller
				// gets a detached address, and anything written to it never reaches the order, so
				// a caller that writes must pass true.
				attach(address);
			}

			return address;
		}
	}
}
