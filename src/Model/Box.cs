/*
 * Exposes the fields of an engine box as properties that each pass through one shared, static
 * table of getters and setters. Reading a property goes through GetCordageField. Writing goes
 * through Set, which writes the field, raises PropertyChanged and asks OrderBuffer to update the
 * box's order, in that order. OrderItems mirrors the box's items and is rebuilt by UpdateItems,
 * which reuses the wrappers it already has. The packaging is read and written by name: a name is
 * resolved through PackagingBuffer, and the owning order through OrderBuffer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders.box;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Notifications;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;

namespace ReadyShipper.Model
{
    /// <summary>
    /// Wraps a box of an order; the inspector reads and writes its fields by name. A box made
    /// with the parameterless constructor wraps nothing and is empty.
    /// </summary>
    public class Box : MappedCordageModelEntry<OrderBox, Box>
    {
        /// <summary>
        /// Static, so the table is built once and shared by every Box; each entry is keyed by the
        /// property that its first lambda names.
        /// </summary>
        private static readonly MethodsDictionary _methods = new MethodsDictionary();

        static Box()
        {
            // A text field is read with safeToString and written back wrapped by DBString.of.
            _methods.Add(b => b.PackageType, s => s.getPackageType().safeToString(), (s, v) => s.setPackageType(DBString.of(v)));
            _methods.Add(b => b.DeliveryConfirmation, s => s.getDeliveryConfirmation().safeToString(), (s, v) => s.setDeliveryConfirmation(DBString.of(v)));
            _methods.Add(b => b.Description, s => s.getDescription().safeToString(), (s, v) => s.setDescription(DBString.of(v)));
            // A typed value is wrapped with ToNative when read, and its CordageValue is passed to
            // the engine when written.
            _methods.Add(b => b.DeclaredValue, s => s.getDeclaredValue().ToNative(), (s, v) => s.setDeclaredValue(v.CordageValue));
            _methods.Add(b => b.InsuranceValue, s => s.getInsuranceValue().ToNative(), (s, v) => s.setInsuranceValue(v.CordageValue));
            _methods.Add(b => b.InsuranceType, s => s.getInsuranceType().ToNative(), (s, v) => s.setInsuranceType(v.CordageValue));
            // A null setter registers a field the engine only reports; its property has no setter
            // either.
            _methods.Add(b => b.InsuranceStatus, s => s.getInsuranceStatus().safeToString(), null);
            _methods.Add(b => b.InsuranceTransactionId, s => s.getInsuranceTransactionId().safeToString(), (s, v) => s.setInsuranceTransactionId(DBString.of(v)));
            _methods.Add(b => b.OverrideWeight, s => s.getOverrideWeight().ToNative(), (s, v) => s.setOverrideWeight(v.CordageValue));
            _methods.Add(b => b.TotalWeight, s => s.getTotalWeight().ToNative(), null);
            _methods.Add(b => b.TrackingNumber, s => s.getTrackingNumber().safeToString(), null);
            // The packaging goes through the static helpers below, which turn a name into a
            // buffered packaging.
            _methods.Add(b => b.PackagingName, s => GetPackagingName(s), (s, v) => SetPackagingName(s, v));
            _methods.Add(b => b.PackagingWidth, s => s.getPackagingWidth().ToNative(), (s, v) => s.setPackagingWidth(v.CordageValue));
            _methods.Add(b => b.PackagingHeight, s => s.getPackagingHeight().ToNative(), (s, v) => s.setPackagingHeight(v.CordageValue));
            _methods.Add(b => b.PackagingLength, s => s.getPackagingLength().ToNative(), (s, v) => s.setPackagingLength(v.CordageValue));
            // A bool? is stored as text: true gives DBBoolean.of("True"), and null gives
            // DBBoolean.of(null).
            _methods.Add(b => b.QuickShipInternational, s => s.getQuickShipInternational().safeBooleanNullableValue(), (s, v) => s.setQuickShipInternational(DBBoolean.of(v?.ToString())));
            _methods.Add(b => b.ShipCost, s => s.getShipCost().ToNative(), (s, v) => s.setShipCost(v.CordageValue));
            // Returned as the engine's array, without a wrapper, and read-only.
            _methods.Add(b => b.CodAcceptablePaymentTypes, s => s.getCodAcceptablePayments(), null);
            _methods.Add(b => b.DryIceEnabled, s => s.getDryIce().safeBooleanNullableValue(), (s, v) => s.setDryIce(DBBoolean.of(v?.ToString())));
            _methods.Add(b => b.DryIceWeight, s => s.getDryIceWeight().ToNative(), (s, v) => s.setDryIceWeight(v.CordageValue));
            // Reads and writes the same dry ice weight as DryIceWeight; only this entry passes the
            // extra null and "dryIceWeight" arguments.
            _methods.Add(b => b.EasyPostDryIceWeight, s => s.getDryIceWeight().ToNative(), (s, v) => s.setDryIceWeight(v.CordageValue), null, "dryIceWeight");
            _methods.Add(b => b.EasyPostHazmat, s => s.getHazmat().safeToString(), (s, v) => s.setHazmat(DBString.of(v)));
            _methods.Add(b => b.USPSNonMachinable, s => s.getNonMachinable().safeBooleanNullableValue(), (s, v) => s.setNonMachinable(DBBoolean.of(v?.ToString())));

            // From here on, each entry takes a field description from FedExFieldDescriptions.Box
            // instead of a getter and setter pair.
            _methods.Add(b => b.SmartPostAncillaryEndorsement, FedExFieldDescriptions.Box.SmartPostAncillaryEndorsement);
            _methods.Add(b => b.SmartPostPickupCarrier, FedExFieldDescriptions.Box.SmartPostPickupCarrier);
            _methods.Add(b => b.HazardousMaterials, FedExFieldDescriptions.Box.HazardousMaterials);
            _methods.Add(b => b.HazardousId, FedExFieldDescriptions.Box.HazardousId);
            _methods.Add(b => b.HazardousPackingGroup, FedExFieldDescriptions.Box.HazardousPackingGroup);
            _methods.Add(b => b.HazardousPackingInstructions, FedExFieldDescriptions.Box.HazardousPackingInstructions);
            _methods.Add(b => b.HazardousCargoAircraftOnly, FedExFieldDescriptions.Box.HazardousCargoAircraftOnly);
            _methods.Add(b => b.HazardousReportableQuantity, FedExFieldDescriptions.Box.HazardousReportableQuantity);
            _methods.Add(b => b.HazardousProperShippingName, FedExFieldDescriptions.Box.HazardousProperShippingName);
            _methods.Add(b => b.HazardousTechnicalName, FedExFieldDescriptions.Box.HazardousTechnicalName);
            _methods.Add(b => b.HazardousPercentage, FedExFieldDescriptions.Box.HazardousPercentage);
            _methods.Add(b => b.HazardousHazardClass, FedExFieldDescriptions.Box.HazardousHazardClass);
            _methods.Add(b => b.HazardousSubsidiaryClasses, FedExFieldDescriptions.Box.HazardousSubsidiaryClasses);
            _methods.Add(b => b.HazardousLabelText, FedExFieldDescriptions.Box.HazardousLabelText);
            _methods.Add(b => b.HazardousIncludeSpecialProvisions, FedExFieldDescriptions.Box.HazardousIncludeSpecialProvisions);
            _methods.Add(b => b.HazardousAuthorization, FedExFieldDescriptions.Box.HazardousAuthorization);
            _methods.Add(b => b.HazardousQuantityAmount, FedExFieldDescriptions.Box.HazardousQuantityAmount);
            _methods.Add(b => b.HazardousQuantityUnits, FedExFieldDescriptions.Box.HazardousQuantityUnits);
            _methods.Add(b => b.HazardousQuantityType, FedExFieldDescriptions.Box.HazardousQuantityType);
            _methods.Add(b => b.HazardousInnerQuantityAmount, FedExFieldDescriptions.Box.HazardousInnerQuantityAmount);
            _methods.Add(b => b.HazardousInnerQuantityUnits, FedExFieldDescriptions.Box.HazardousInnerQuantityUnits);
            _methods.Add(b => b.HazardousInnerQuantityType, FedExFieldDescriptions.Box.HazardousInnerQuantityType);
            _methods.Add(b => b.HazardousLabelTextOptionType, FedExFieldDescriptions.Box.HazardousLabelTextOptionType);
            _methods.Add(b => b.HazardousCustomerSuppliedLabelText, FedExFieldDescriptions.Box.HazardousCustomerSuppliedLabelText);
            _methods.Add(b => b.HazardousRadionuclide, FedExFieldDescriptions.Box.HazardousRadionuclide);
            _methods.Add(b => b.HazardousRadionuclideActivity, FedExFieldDescriptions.Box.HazardousRadionuclideActivity);
            _methods.Add(b => b.HazardousRadioactivityUnitOfMeasure, FedExFieldDescriptions.Box.HazardousRadioactivityUnitOfMeasure);
            _methods.Add(b => b.HazardousRadionuclideExceptedPackagingIsReportableQuantity, FedExFieldDescriptions.Box.HazardousRadionuclideExceptedPackagingIsReportableQuantity);
            _methods.Add(b => b.HazardousRadionuclidePhysicalForm, FedExFieldDescriptions.Box.HazardousRadionuclidePhysicalForm);
            _methods.Add(b => b.HazardousRadionuclideChemicalForm, FedExFieldDescriptions.Box.HazardousRadionuclideChemicalForm);
            _methods.Add(b => b.HazardousEmergencyContactNumber, FedExFieldDescriptions.Box.HazardousEmergencyContactNumber);
            _methods.Add(b => b.HazardousOfferor, FedExFieldDescriptions.Box.HazardousOfferor);
        }

        /// <summary>
        /// Without a source, OrderItems stays empty, because UpdateItems is not called.
        /// </summary>
        public Box()
        {
        }

        /// <summary>
        /// Fills OrderItems right away, so a new box shows its items without a separate call.
        /// </summary>
        public Box(OrderBox source) : base(source)
        {
            UpdateItems();
        }

        /// <summary>
        /// Comes from the shared table, so it is the same for every Box.
        /// </summary>
        public static Dictionary<string, HashSet<string>> KvoKeys => _methods.KvoKeys;

        protected override string KvoPrefix => null;

        public override MethodsDictionary Methods => _methods;

        public override string Url => null;

        /// <summary>
        /// Null for a box made with the parameterless constructor; every use below guards for that
        /// with ?.
        /// </summary>
        public OrderBox CordageBox => WrappedValue;

        /// <summary>
        /// The box's items, kept in step with the wrapped box by UpdateItems.
        /// </summary>
        public BulkObservableCollection<OrderItem> OrderItems { get; } = new BulkObservableCollection<OrderItem>();

        /// <summary>
        /// The buffered order the box belongs to; null when that order is not buffered.
        /// </summary>
        public Order GetOrder()
        {
            // Null when there is no wrapped box or the box has no order.
            var order = CordageBox?.getOrder();
            // Returns the buffered copy, looked up by the order's ReadyCloud id, rather than the
            // engine's own order object; the result is null if that id is not buffered.
            return order == null ? null : OrderBuffer.Instance.GetOrderById(order.getReadyCloudId().longValue(0));
        }

        /// <summary>
        /// Rebuilds OrderItems from the wrapped box, keeping the wrappers of items still there.
        /// </summary>
        public void UpdateItems()
        {
            // With no wrapped box, the list is treated as empty, so any items already shown are
            // cleared.
            var items = CordageBox?.getItems() ?? new com.nortetor.cordage.orders.OrderItem[0];
            // An item keeps its existing wrapper when one has a CordageItem that == matches it;
            // otherwise a new OrderItem is made. This search scans OrderItems once per item.
            var wrappers = items.Select(item => OrderItems.FirstOrDefault(w => w.CordageItem == item) ?? new OrderItem(item)).ToList();
            // For example, wrappers A and B for items a and b, with the box now holding b and c,
            // give B and a new C; the sequences differ, so the list is replaced. When the items
            // and their order are unchanged, nothing is replaced and no change is raised.
            if (!wrappers.SequenceEqual(OrderItems))
            {
                // Replaces the whole contents with the new list in one call.
                OrderItems.ResetTo(wrappers);
            }
        }

        public static NativeDBString GetPackagingName(OrderBox box)
        {
            // A null box, or a box without a packaging, gives a new NativeDBString from its
            // parameterless constructor instead of null.
            return box?.getPackaging()?.getName().ToNative() ?? new NativeDBString();
        }

        /// <summary>
        /// Gives the box the buffered packaging of that name; an unset name, or one no packaging
        /// has, leaves the box without a packaging.
        /// </summary>
        public static void SetPackagingName(OrderBox box, NativeDBString name)
        {
            // A null or unset name skips the lookup, and so does a name no buffered packaging has;
            // either way, packaging is null.
            var packaging = name == null || !name.IsSet ? null : PackagingBuffer.Instance.GetPackagingByName(name);
            // setPackaging receives null in those cases, which removes any packaging the box had.
            // The box itself must not be null.
            box.setPackaging(packaging?.CordagePackaging);
        }

        /// <summary>
        /// Each setter passes its own property name, taken by CallerMemberName, through Set, so a
        /// property must keep the name its entry in the static constructor uses.
        /// </summary>
        public string PackageType { get => GetCordageField<string>(); set => Set(value); }
        public string DeliveryConfirmation { get => GetCordageField<string>(); set => Set(value); }
        public string Description { get => GetCordageField<string>(); set => Set(value); }
        public NativeDBMoney DeclaredValue { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
        public NativeDBMoney InsuranceValue { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
        public NativeDBString InsuranceType { get => GetCordageField<NativeDBString>(); set => Set(value); }
        /// <summary>
        /// Read-only, matching the null setter in the table.
        /// </summary>
        public string InsuranceStatus => GetCordageField<string>();
        public string InsuranceTransactionId { get => GetCordageField<string>(); set => Set(value); }
        public NativeDBWeight OverrideWeight { get => GetCordageField<NativeDBWeight>(); set => Set(value); }
        public NativeDBWeight TotalWeight => GetCordageField<NativeDBWeight>();
        public string TrackingNumber => GetCordageField<string>();
        /// <summary>
        /// Setting this looks up a packaging by name and replaces the box's packaging, rather than
        /// renaming the current one.
        /// </summary>
        public NativeDBString PackagingName { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBLength PackagingWidth { get => GetCordageField<NativeDBLength>(); set => Set(value); }
        public NativeDBLength PackagingHeight { get => GetCordageField<NativeDBLength>(); set => Set(value); }
        public NativeDBLength PackagingLength { get => GetCordageField<NativeDBLength>(); set => Set(value); }
        /// <summary>
        /// Null leaves the engine value unset, as the bool? conversion in the table shows.
        /// </summary>
        public bool? QuickShipInternational { get => GetCordageField<bool?>(); set => Set(value); }
        public NativeDBMoney ShipCost { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
        public OrderBoxShipOptions.CodAcceptablePayment[] CodAcceptablePaymentTypes => GetCordageField<OrderBoxShipOptions.CodAcceptablePayment[]>();
        public bool? DryIceEnabled { get => GetCordageField<bool?>(); set => Set(value); }
        public NativeDBWeight DryIceWeight { get => GetCordageField<NativeDBWeight>(); set => Set(value); }
        /// <summary>
        /// Shares its stored value with DryIceWeight, so setting either changes what both return;
        /// each raises its own PropertyChanged only.
        /// </summary>
        public NativeDBWeight EasyPostDryIceWeight { get => GetCordageField<NativeDBWeight>(); set => Set(value); }
        public string EasyPostHazmat { get => GetCordageField<string>(); set => Set(value); }
        public bool? USPSNonMachinable { get => GetCordageField<bool?>(); set => Set(value); }

        /// <summary>
        /// These properties are backed by the FedEx field descriptions registered in the second
        /// group of the table.
        /// </summary>
        public string SmartPostAncillaryEndorsement { get => GetCordageField<string>(); set => Set(value); }
        public string SmartPostPickupCarrier { get => GetCordageField<string>(); set => Set(value); }
        public bool? HazardousMaterials { get => GetCordageField<bool?>(); set => Set(value); }
        public string HazardousId { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousPackingGroup { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousPackingInstructions { get => GetCordageField<string>(); set => Set(value); }
        public bool? HazardousCargoAircraftOnly { get => GetCordageField<bool?>(); set => Set(value); }
        public bool? HazardousReportableQuantity { get => GetCordageField<bool?>(); set => Set(value); }
        public string HazardousProperShippingName { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousTechnicalName { get => GetCordageField<string>(); set => Set(value); }
        public NativeDBLong HazardousPercentage { get => GetCordageField<NativeDBLong>(); set => Set(value); }
        public string HazardousHazardClass { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousSubsidiaryClasses { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousLabelText { get => GetCordageField<string>(); set => Set(value); }
        public bool? HazardousIncludeSpecialProvisions { get => GetCordageField<bool?>(); set => Set(value); }
        public string HazardousAuthorization { get => GetCordageField<string>(); set => Set(value); }
        public NativeDBLong HazardousQuantityAmount { get => GetCordageField<NativeDBLong>(); set => Set(value); }
        public string HazardousQuantityUnits { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousQuantityType { get => GetCordageField<string>(); set => Set(value); }
        public NativeDBLong HazardousInnerQuantityAmount { get => GetCordageField<NativeDBLong>(); set => Set(value); }
        public string HazardousInnerQuantityUnits { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousInnerQuantityType { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousLabelTextOptionType { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousCustomerSuppliedLabelText { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousRadionuclide { get => GetCordageField<string>(); set => Set(value); }
        public NativeDBLong HazardousRadionuclideActivity { get => GetCordageField<NativeDBLong>(); set => Set(value); }
        public string HazardousRadioactivityUnitOfMeasure { get => GetCordageField<string>(); set => Set(value); }
        public bool? HazardousRadionuclideExceptedPackagingIsReportableQuantity { get => GetCordageField<bool?>(); set => Set(value); }
        public string HazardousRadionuclidePhysicalForm { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousRadionuclideChemicalForm { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousEmergencyContactNumber { get => GetCordageField<string>(); set => Set(value); }
        public string HazardousOfferor { get => GetCordageField<string>(); set => Set(value); }

        /// <summary>
        /// A change to a box is a change to its order, so the order is offered for saving.
        /// </summary>
        private void Set<T>(T value, [CallerMemberName] string propertyName = "")
        {
            // The field is written first, so listeners of the change below read the new value.
            SetCordageField(value, propertyName);
            // Raised for the property that was set only; other properties that share a stored
            // value, such as the two dry ice weights, are not notified.
            OnPropertyChanged(propertyName);
            // The order is requested after the change has been raised. Every call asks again, even
            // if the value was already the same.
            OrderBuffer.Instance.RequestUpdate(CordageBox?.getOrder());
        }
    }
}
