/*
 * Exposes one item of an order's box as typed native properties mapped onto the wrapped engine
 * item. A static map, built once, pairs each property with a getter that converts the engine value
 * to its native type. For editable fields it also holds a setter that writes the native value's
 * engine form back. Each property set writes the field, raises a change notification, then asks
 * the order buffer to update the order that owns the item's box.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Notifications;
using ReadyShipper.Model.Buffers;

namespace ReadyShipper.Model
{
    /// <summary>
    /// Wraps an item of an order's box; the inspector reads and writes its fields by name.
    /// </summary>
    public class OrderItem : MappedCordageModelEntry<com.nortetor.cordage.orders.OrderItem, OrderItem>
    {
        /// <summary>
        /// Shared by every instance and filled once by the static constructor before first use.
        /// Methods returns this same object, and KvoKeys exposes its notification keys without
        /// needing an instance.
        /// </summary>
        private static readonly MethodsDictionary _methods = new MethodsDictionary();

        static OrderItem()
        {
            // Each entry ties a property to an engine getter and an optional setter. Numeric,
            // weight, money and date fields convert with ToNative. Text fields go through Str
            // because their engine getters need narrowing first. Setters store the native value's
            // CordageValue.
            _methods.Add(i => i.Quantity, s => s.getQuantity().ToNative(), (s, v) => s.setQuantity(v.CordageValue));
            _methods.Add(i => i.Code, s => Str(s.getCode()), (s, v) => s.setCode(v.CordageValue));
            _methods.Add(i => i.PartNumber, s => Str(s.getPartNumber()), (s, v) => s.setPartNumber(v.CordageValue));
            _methods.Add(i => i.Description, s => Str(s.getDescription()), (s, v) => s.setDescription(v.CordageValue));
            _methods.Add(i => i.PickLocation, s => Str(s.getPickLocation()), (s, v) => s.setPickLocation(v.CordageValue));
            _methods.Add(i => i.Link, s => Str(s.getLink()), (s, v) => s.setLink(v.CordageValue));
            // Url is a string on this class while its mapped value is a NativeDBString, so the
            // type argument is named here. The null setter leaves Url read-only in the map.
            _methods.Add<NativeDBString>(i => i.Url, s => Str(s.getUrl()), null);
            _methods.Add(i => i.ImageLink, s => Str(s.getImageLink()), (s, v) => s.setImageLink(v.CordageValue));
            _methods.Add(i => i.OriginCountryCode, s => Str(s.getOriginCountryCode()), (s, v) => s.setOriginCountryCode(v.CordageValue));
            _methods.Add(i => i.CommodityCode, s => Str(s.getCommodityCode()), (s, v) => s.setCommodityCode(v.CordageValue));
            _methods.Add(i => i.NetcostCode, s => Str(s.getNetcostCode()), (s, v) => s.setNetcostCode(v.CordageValue));
            _methods.Add(i => i.ProducerInfo, s => Str(s.getProducerInfo()), (s, v) => s.setProducerInfo(v.CordageValue));
            _methods.Add(i => i.PreferenceCriteriaCode, s => Str(s.getPreferenceCriteriaCode()), (s, v) => s.setPreferenceCriteriaCode(v.CordageValue));
            _methods.Add(i => i.ScheduleBCommodityCode, s => Str(s.getScheduleBCommodityCode()), (s, v) => s.setScheduleBCommodityCode(v.CordageValue));
            _methods.Add(i => i.ExportTypeCode, s => Str(s.getExportTypeCode()), (s, v) => s.setExportTypeCode(v.CordageValue));
            _methods.Add(i => i.Condition, s => Str(s.getCondition()), (s, v) => s.setCondition(v.CordageValue));
            _methods.Add(i => i.Weight, s => s.getWeight().ToNative(), (s, v) => s.setWeight(v.CordageValue));
            _methods.Add(i => i.UnitPrice, s => s.getUnitPrice().ToNative(), (s, v) => s.setUnitPrice(v.CordageValue));
            _methods.Add(i => i.NetcostBeginDate, s => s.getNetcostBeginDate().ToNative(), (s, v) => s.setNetcostBeginDate(v.CordageValue));
            _methods.Add(i => i.NetcostEndDate, s => s.getNetcostEndDate().ToNative(), (s, v) => s.setNetcostEndDate(v.CordageValue));
            // The nullable bool is handed to DBBoolean.of as its text, so a null value passes null
            // instead of a boolean string.
            _methods.Add(i => i.JointProduction, s => s.getJointProduction().safeBooleanNullableValue(), (s, v) => s.setJointProduction(DBBoolean.of(v?.ToString())));
            // No setter, matching the get-only CreatedAt property below.
            _methods.Add(i => i.CreatedAt, s => s.getCreatedAt().ToNative(), null);
        }

        public OrderItem()
        {
        }

        public OrderItem(com.nortetor.cordage.orders.OrderItem source) : base(source)
        {
        }

        public static Dictionary<string, HashSet<string>> KvoKeys => _methods.KvoKeys;

        protected override string KvoPrefix => null;

        public override MethodsDictionary Methods => _methods;

        /// <summary>
        /// Read straight from the wrapped item rather than through the map. Null when nothing is
        /// wrapped.
        /// </summary>
        public override string Url => WrappedValue?.getUrl().safeToString();

        /// <summary>
        /// Set walks from here to the item's box and then its order, to tell the buffer which order
        /// changed.
        /// </summary>
        public com.nortetor.cordage.orders.OrderItem CordageItem => WrappedValue;

        /// <summary>
        /// Set takes each property's name from CallerMemberName and passes it to SetCordageField.
        /// These setters therefore have to stay inside properties whose names match their entries
        /// in the static constructor.
        /// </summary>
        public NativeDBInt Quantity { get => GetCordageField<NativeDBInt>(); set => Set(value); }
        public NativeDBString Code { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString PartNumber { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString Description { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString PickLocation { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString Link { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString ImageLink { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString OriginCountryCode { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString CommodityCode { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString NetcostCode { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString ProducerInfo { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString PreferenceCriteriaCode { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString ScheduleBCommodityCode { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString ExportTypeCode { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBString Condition { get => GetCordageField<NativeDBString>(); set => Set(value); }
        public NativeDBWeight Weight { get => GetCordageField<NativeDBWeight>(); set => Set(value); }
        public NativeDBMoney UnitPrice { get => GetCordageField<NativeDBMoney>(); set => Set(value); }
        public NativeDBLong NetcostBeginDate { get => GetCordageField<NativeDBLong>(); set => Set(value); }
        public NativeDBLong NetcostEndDate { get => GetCordageField<NativeDBLong>(); set => Set(value); }
        /// <summary>
        /// Kept as a plain bool? rather than a native DB type, matching the
        /// safeBooleanNullableValue getter in the map.
        /// </summary>
        public bool? JointProduction { get => GetCordageField<bool?>(); set => Set(value); }
        public NativeDBLong CreatedAt => GetCordageField<NativeDBLong>();

        /// <summary>
        /// Order matters: the field is written first, so change listeners and the buffer both see
        /// the new value. The null-conditional chain passes null to RequestUpdate when no item is
        /// wrapped or the item has no box or order.
        /// </summary>
        private void Set<T>(T value, [CallerMemberName] string propertyName = "")
        {
            SetCordageField(value, propertyName);
            OnPropertyChanged(propertyName);
            OrderBuffer.Instance.RequestUpdate(CordageItem?.getBox()?.getOrder());
        }

        /// <summary>
        /// The engine getters return a general DBType, so this narrows it with as before
        /// converting. A value that is not a DBString reaches ToNative as null.
        /// </summary>
        private static NativeDBString Str(DBType value) => (value as DBString).ToNative();
    }
}
