/*
 * Wraps a ReadyShipper Order as a grid row. Most properties pass a value through from the wrapped
 * order with null propagation and carry Display metadata. A few columns are derived from the
 * underlying Cordage order: the issue icon, shipping profile, costs and tags. The icon is cached
 * in _orderIcon, and this object's own PropertyChanged handler clears that cache on every other
 * property change and re-raises notifications for derived columns whose inputs changed. The
 * constructor subscribes to the wrapped order's SourceChanged, SourceChanged on this object moves
 * that subscription when the wrapped order is replaced, and any SourceChanged from the wrapped
 * order marks the row IsSynchronized.
 */
using com.nortetor.cordage.config;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.cordage.orders.rates;
using com.nortetor.orders;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Builders;
using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.PropertyNotifiers;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using ReadyShipper.ViewModels.Tables;
using Order = ReadyShipper.Model.Order;
using Box = ReadyShipper.Model.Box;

namespace ReadyShipper.ViewModels
{
    public class OrderViewModel : PropertyNotifier<Order>, IRowViewModelStatus
    {
        /// <summary>
        /// Cached icon path. Null means it has not been computed yet; it is filled lazily by the
        /// OrderIcon getter and reset by OrderViewModel_PropertyChanged.
        /// </summary>
        private string _orderIcon;
        private RowViewModelStatus _contentStatus;
        private bool _isSynchronized;

        /// <summary>
        /// The three row states checked first return fixed placeholder images and leave the cache
        /// untouched, so they always win over a cached issue icon. Only other states reach the
        /// cache. When GetOrderIcon returns null (for example for a shipped order), the cache stays
        /// empty and is computed again on the next read.
        /// </summary>
        [Display(Name = "Order Issues [Icon]", GroupName = "General")]
        public virtual string OrderIcon
        {
            get
            {
                if (ContentStatus == RowViewModelStatus.IsEmpty)
                {
                    return "/ReadyShipper;component/Images/data_grid/rc-initial.png";
                }
                if (ContentStatus == RowViewModelStatus.Loading)
                {
                    return "/ReadyShipper;component/Images/data_grid/rc-arrows.png";
                }
                if (ContentStatus == RowViewModelStatus.NotLoaded)
                {
                    return "/ReadyShipper;component/Images/data_grid/rc-failed.png";
                }

                if (_orderIcon == null)
                {
                    if (_source?.CordageOrder != null)
                    {
                        _orderIcon = GetOrderIcon(_source.CordageOrder);
                    }
                }

                return _orderIcon;
            }
            set
            {
                // An equal value returns early, so writing null when the cache is already null
                // raises no notification from here.
                if (string.Equals(_orderIcon, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetField(ref _orderIcon, value, nameof(OrderIcon));
                OnPropertyChanged(nameof(OrderIcon));
            }
        }

        /// <summary>
        /// Checks run in precedence order. A shipped order gets no icon even if it is on hold. On
        /// hold wins over the combine-parent link image. Only when none of these apply does the
        /// highest-severity issue image from IssuesTreeBuilder decide the result, and that result
        /// may itself be null.
        /// </summary>
        internal static string GetOrderIcon(com.nortetor.cordage.orders.Order order)
        {
            if (order == null)
            {
                return null;
            }
            if (order.hasShipped())
            {
                return null;
            }
            if (CoreOrderService.isEffectiveOnHold(order).booleanValue(false))
            {
                return "/ReadyShipper;component/Images/data_grid/onhold.png";
            }
            if (order.isParentRelation(OrderRelationType.COMBINE))
            {
                return "/ReadyShipper;component/Images/data_grid/link.png";
            }

            return IssuesTreeBuilder.Instance.GetHighestSeverityImage(order);
        }

        /// <summary>
        /// Plain pass-throughs like this one return null when there is no wrapped order. Some
        /// columns share a ShortName: billing__bill_to__full_name is used by Bill To and Bill To
        /// Name, ordered_at by Order Date and its date-only form, and shipping__shipped_at by Ship
        /// Time &amp; Date and Ship Date.
        /// </summary>
        [Display(Name = "Source", GroupName = "General", ShortName = "sources__name")]
        public NativeDBString Source => _source?.Source;

        [Display(Name = "Ship To Address 1", GroupName = "Ship To", ShortName = "shipping__ship_to__address_1")]
        public string ShipToAddress1 => _source?.ShipToAddress1;

        [Display(Name = "Ship To Country", GroupName = "Ship To", ShortName = "shipping__ship_to__country")]
        public string ShipToCountry => _source?.ShipToCountry;

        [Display(Name = "Ship To Phone", GroupName = "Ship To", ShortName = "shipping__ship_to__phone")]
        public string ShipToPhone => _source?.ShipToPhone;

        [Display(Name = "Bill To Address 2", GroupName = "Bill To", ShortName = "billing__bill_to__address_2")]
        public string BillToAddress2 => _source?.BillToAddress2;

        [Display(Name = "Bill To Email", GroupName = "Bill To", ShortName = "billing__bill_to__email")]
        public string BillToEmail => _source?.BillToEmail;

        /// <summary>
        /// A shipped order shows the profile name recorded on the Cordage order at ship time.
        /// Otherwise the profile id stored on the wrapped order is looked up in the current
        /// preferences.
        /// </summary>
        [Display(Name = "Profile", GroupName = "Shipping Details")]
        public string ShippingProfile
        {
            get
            {
                if (_source != null && _source.CordageOrder.hasShipped())
                {
                    return _source.CordageOrder.getShippedWithProfileName().safeToString();
                }

                java.util.Optional profile = PreferencesProvider.getPreferences().getShippingProfileById(_source?.ShippingProfile);
                // An unknown or unset profile id yields an empty string rather than null, unlike
                // most other columns.
                if (!profile.isPresent())
                {
                    return string.Empty;
                }

                // The Java Optional is untyped here, so its content is cast to the config
                // ShippingProfile before its name is read.
                return ((com.nortetor.cordage.config.ShippingProfile)profile.get()).getName().safeToString();
            }
        }

        [Display(Name = "Bill To State", GroupName = "Bill To", ShortName = "billing__bill_to__region")]
        public string BillToState => _source?.BillToState;

        [Display(Name = "Bill Ship Cost Currency", GroupName = "General")]
        public string BillShipCostCurrency => _source?.BillShipCostCurrency;

        [Display(Name = "3rd Party Insurance ID", GroupName = "General")]
        public string _3rdPartyInsuranceID => _source?._3rdPartyInsuranceID;

        [Display(Name = "Import Time", GroupName = "Order Details")]
        public string ImportTimeString => _source?.ImportTimeString;

        [Display(Name = "Total Sale Currency", GroupName = "General")]
        public string TotalSaleCurrency => _source?.TotalSaleCurrency;

        [Display(Name = "Shipper Account", GroupName = "General")]
        public string ShipperAccount => _source?.ShipperAccount;

        [Display(Name = "Ship Time", GroupName = "General")]
        public string ShipTime => _source?.ShipTime;

        [Display(Name = "Calculated Weight", GroupName = "General")]
        public string CalculatedWeight => _source?.CalculatedWeight;

        [Display(Name = "Calculated Pick Locations", GroupName = "General")]
        public string CalculatedPickLocations => _source?.CalculatedPickLocations;

        [Display(Name = "Invoice #", GroupName = "Custom Values")]
        public NativeDBString InvoiceNo => _source?.InvoiceNo;

        [Display(Name = "Custom Field 3", GroupName = "Custom Values")]
        public NativeDBString CustomField3 => _source?.CustomField3;

        [Display(Name = "Reference 2", GroupName = "Custom Values")]
        public NativeDBString Reference2 => _source?.Reference2;

        [Display(Name = "Delivery Confirmation", GroupName = "General")]
        public string DeliveryConfirmation => _source?.DeliveryConfirmation;

        [Display(Name = "Lbs and Oz (Oz Part)", GroupName = "General")]
        public string LbsandOz => _source?.LbsandOz;

        [Display(Name = "Unit Price", GroupName = "General")]
        public string UnitPrice => _source?.UnitPrice;

        [Display(Name = "Order Number", GroupName = "Order Details", ShortName = "primary_id")]
        public string OrderNumber => _source?.OrderNumber;

        [Display(Name = "Source Account", GroupName = "General", ShortName = "sources__account")]
        public string SourceAccount => _source?.SourceAccount;

        [Display(Name = "Ship To Address 2", GroupName = "Ship To", ShortName = "shipping__ship_to__address_2")]
        public string ShipToAddress2 => _source?.ShipToAddress2;

        [Display(Name = "Ship To Email", GroupName = "Ship To", ShortName = "shipping__ship_to__email")]
        public string ShipToEmail => _source?.ShipToEmail;

        [Display(Name = "Ship To State", GroupName = "Ship To", ShortName = "shipping__ship_to__region")]
        public string ShipToState => _source?.ShipToState;

        [Display(Name = "Bill To City", GroupName = "Bill To", ShortName = "billing__bill_to__city")]
        public string BillToCity => _source?.BillToCity;

        [Display(Name = "Bill To", GroupName = "Bill To", ShortName = "billing__bill_to__full_name")]
        public string BillTo => _source?.BillTo;

        [Display(Name = "Bill To Zip", GroupName = "Bill To", ShortName = "billing__bill_to__post_code")]
        public string BillToZip => _source?.BillToZip;

        [Display(Name = "Insurance Value", GroupName = "General")]
        public string InsuranceValue => _source?.InsuranceValue;

        [Display(Name = "Order Date", GroupName = "Order Details", ShortName = "ordered_at")]
        public string OrderDate => _source?.OrderDate;

        [Display(Name = "Import Time (Date Only)", GroupName = "General")]
        public string ImportTimeDateOnly => _source?.ImportTimeDateOnly;

        [Display(Name = "Ship Via", GroupName = "Shipping Details", ShortName = "shipping__ship_via")]
        public NativeDBString ShipVia => _source?.ShipVia;

        [Display(Name = "Shipper", GroupName = "General")]
        public string Shipper => _source?.Shipper;

        [Display(Name = "Future Ship Date", GroupName = "Shipping Details", ShortName = "shipping__to_ship_at")]
        public string FutureShipDateString => _source?.FutureShipDateString;

        [Display(Name = "Override Weight", GroupName = "General")]
        public string OverrideWeight => _source?.OverrideWeight;

        [Display(Name = "Weight", GroupName = "General", ShortName = "weight_auto")]
        public string WeightAuto => _source?.WeightAuto;

        [Display(Name = "Pick Locations", GroupName = "General", ShortName = "pick_locations_auto")]
        public string PickLocationsAuto => _source?.PickLocationsAuto;

        [Display(Name = "Message", GroupName = "Messages", ShortName = "message")]
        public NativeDBString Message => _source?.Message;

        [Display(Name = "Custom Field 4", GroupName = "Custom Values")]
        public NativeDBString CustomField4 => _source?.CustomField4;

        [Display(Name = "Status", GroupName = "General")]
        public string Status => _source?.Status;

        [Display(Name = "Signature Required", GroupName = "General")]
        public string SignatureRequired => _source?.SignatureRequired;

        [Display(Name = "# Items", GroupName = "General", ShortName = "boxes__items")]
        public int? ItemsNumber => _source?.ItemsNumber;

        [Display(Name = "Product Link", GroupName = "General", ShortName = "boxes__items__link")]
        public string ProductLink => _source?.ProductLink;

        [Display(Name = "Unit Weight", GroupName = "General")]
        public string UnitWeight => _source?.UnitWeight;

        [Display(Name = "Ship It", GroupName = "General")]
        public string ShipIt => _source?.ShipIt;

        [Display(Name = "Ship To City", GroupName = "Ship To", ShortName = "shipping__ship_to__city")]
        public string ShipToCity => _source?.ShipToCity;

        [Display(Name = "Ship To", GroupName = "Ship To", ShortName = "shipping__ship_to__full_name")]
        public string ShipTo => _source?.ShipTo;

        [Display(Name = "Ship To Zip", GroupName = "Ship To", ShortName = "shipping__ship_to__post_code")]
        public string ShipToZip => _source?.ShipToZip;

        [Display(Name = "Bill To Company", GroupName = "Bill To", ShortName = "billing__bill_to__company")]
        public string BillToCompany => _source?.BillToCompany;

        [Display(Name = "Bill To Name", GroupName = "Bill To", ShortName = "billing__bill_to__full_name")]
        public string BillToName => _source?.BillToName;

        [Display(Name = "Validated", GroupName = "General")]
        public string ValidatedString => _source?.ValidatedString;

        [Display(Name = "Insurance Value Currency", GroupName = "General")]
        public string InsuranceValueCurrency => _source?.InsuranceValueCurrency;

        [Display(Name = "Order Date (Date Only)", GroupName = "General", ShortName = "ordered_at")]
        public string OrderDateDateOnly => _source?.OrderDateDateOnly;

        [Display(Name = "Import Time (Time Only)", GroupName = "General")]
        public string ImportTimeTimeOnly => _source?.ImportTimeTimeOnly;

        [Display(Name = "Ship Type", GroupName = "Shipping Details", ShortName = "shipping__ship_type")]
        public NativeDBString ShipType => _source?.ShipType;

        [Display(Name = "Ship Time & Date", GroupName = "Shipping Details", ShortName = "shipping__shipped_at")]
        public string ShipTimeAndDateString => _source?.ShipTimeAndDateString;

        /// <summary>
        /// Chooses by shipped state: before shipping it shows the estimated cost, and after
        /// shipping it shows the actual ship cost.
        /// </summary>
        [Display(Name = "Ship Cost", GroupName = "Shipping Details", ShortName = "shipping__ship_cost")]
        [ReadOnly(true)]
        public string ShipCost => _source == null
            ? null
            : !_source.Shipped
                ? _source.EstimatedShipCost.ToString(null)
                : _source.ShipCost.ToString();

        /// <summary>
        /// Returns null when there is no Cordage order. Before shipping, the calculated insurance
        /// cost is added to the estimated ship cost: an estimate of 10.00 with insurance of 2.50
        /// gives 12.50. If no insurance amount is set, the estimate is shown alone. After shipping,
        /// the Cordage order's own ship-plus-insurance figure is used.
        /// </summary>
        [Display(Name = "Ship+Ins Cost", GroupName = "Shipping Details", Description = "Ship & Insurance Cost")]
        [ReadOnly(true)]
        public string ShipPlusInsuranceCost
        {
            get
            {
                if (_source?.CordageOrder == null)
                {
                    return null;
                }

                if (!_source.Shipped)
                {
                    DBMoney boxInsAmount = _source.CordageOrder.getCalculatedInsuranceCost();

                    if (!boxInsAmount.isSet())
                    {
                        return _source.EstimatedShipCost.ToString(null);
                    }

                    return _source.EstimatedShipCost.CordageValue.add(boxInsAmount).toString(null);
                }

                return CordageOrder.getShipPlusInsuranceCost().toString(null);
            }
        }

        /// <summary>
        /// True only for an unshipped order whose estimated cost is set. It is refreshed through
        /// the ShipCost branch of OrderViewModel_PropertyChanged.
        /// </summary>
        [Browsable(false)]
        public bool IsEstShipCostValuePresent => _source != null && !_source.Shipped && _source.EstimatedShipCost.IsSet;

        [Display(Name = "Shipping Status", GroupName = "Shipping Details", ShortName = "shipping__status")]
        public string ShippingStatus => _source?.ShippingStatus;

        /// <summary>
        /// Falls back to 0 instead of null when there is no wrapped order, because the column is a
        /// non-nullable int.
        /// </summary>
        [Display(Name = "Boxes", GroupName = "General", ShortName = "boxes")]
        public int Boxes => _source == null ? 0 : _source.Boxes;

        [Display(Name = "Custom Field 1", GroupName = "Custom Values")]
        public NativeDBString CustomField1 => _source?.CustomField1;

        [Display(Name = "Custom Field 5", GroupName = "Custom Values")]
        public NativeDBString CustomField5 => _source == null ? null : _source.CustomField5;

        [Display(Name = "Gift", GroupName = "Shipping Details")]
        public NativeDBBoolean Gift => _source?.Gift;

        [Display(Name = "Adult Signature Required", GroupName = "General")]
        public string AdultSignatureRequired => _source?.AdultSignatureRequired;

        [Display(Name = "Product Descriptions", GroupName = "General", ShortName = "boxes__items__description")]
        public string ProductDescriptions => _source?.ProductDescriptions;

        [Display(Name = "Product Condition", GroupName = "General")]
        public string ProductCondition => _source?.ProductCondition;

        [Display(Name = "Imported", GroupName = "General")]
        public string Imported => _source?.Imported;

        [Display(Name = "Shipped", GroupName = "General")]
        public string ShippedString => _source?.ShippedString;

        [Display(Name = "Ship To Company", GroupName = "Ship To", ShortName = "shipping__ship_to__company")]
        public string ShipToCompany => _source?.ShipToCompany;

        [Display(Name = "Ship To Name", GroupName = "Ship To", ShortName = "shipping__ship_to__full_name")]
        public string ShipToName => _source?.ShipToName;

        [Display(Name = "Bill To Address 1", GroupName = "Bill To", ShortName = "billing__bill_to__address_1")]
        public string BillToAddress1 => _source?.BillToAddress1;

        [Display(Name = "Bill To Country", GroupName = "Bill To", ShortName = "billing__bill_to__country")]
        public string BillToCountry => _source?.BillToCountry;

        [Display(Name = "Bill To Phone", GroupName = "Bill To", ShortName = "billing__bill_to__phone")]
        public string BillToPhone => _source?.BillToPhone;

        [Display(Name = "Billed Ship Cost", GroupName = "General", ShortName = "billing__shipping")]
        public string BilledShipCost => _source?.BilledShipCost;

        [Display(Name = "3rd Party Insurance Status", GroupName = "General")]
        public string _3rdPartyInsuranceStatus => _source?._3rdPartyInsuranceStatus;

        [Display(Name = "Order Date (Time Only)", GroupName = "General")]
        public string OrderDateTimeOnly => _source?.OrderDateTimeOnly;

        [Display(Name = "Total Sale", GroupName = "General")]
        public string TotalSale => _source?.TotalSale;

        [Display(Name = "Shipping Method", GroupName = "General")]
        public string ShippingMethod => _source?.ShippingMethod;

        [Display(Name = "Ship Date", GroupName = "General", ShortName = "shipping__shipped_at")]
        public string ShipDate => _source?.ShipDate;

        [Display(Name = "Ship Cost Currency", GroupName = "General")]
        public string ShipCostCurrency => _source?.ShipCostCurrency;

        [Display(Name = "PO Number", GroupName = "Custom Values", ShortName = "po_number")]
        public NativeDBString PONumber => _source?.PONumber;

        [Display(Name = "Custom Field 2", GroupName = "Custom Values")]
        public NativeDBString CustomField2 => _source?.CustomField2;

        [Display(Name = "Reference 1", GroupName = "Custom Values")]
        public NativeDBString Reference1 => _source?.Reference1;

        [Display(Name = "Print Status", GroupName = "General", ShortName = "printed_at")]
        public string PrintStatus => _source?.PrintStatus;

        [Display(Name = "Lbs and Oz (Lbs Part)", GroupName = "General")]
        public string LbsandOzLbsPart => _source?.LbsandOzLbsPart;

        [Display(Name = "Part Numbers", GroupName = "General", ShortName = "boxes__items__part_number")]
        public string PartNumbers => _source?.PartNumbers;

        [Display(Name = "Billing Status", GroupName = "General", ShortName = "billing__status")]
        public string BillingStatus => _source?.BillingStatus;

        /// <summary>
        /// Returns null both when there is no Cordage order and when it has no tags. Tags "rush"
        /// and "gift" give "rush, gift".
        /// </summary>
        [Display(Name = "Tags", GroupName = "General")]
        public string TagsAsString
        {
            get
            {
                if (_source?.CordageOrder == null)
                {
                    return null;
                }
                string[] tags = CordageOrder.getTags().ToArray();

                return tags.Length == 0 ? null : string.Join(", ", tags);
            }
        }

        [Display(Name = "Tracking Number(s)", GroupName = "General", ShortName = "boxes__tracking_number")]
        public string TrackingNumbers => _source?.TrackingNumbers;

        [Display(Name = "Packing Slip", GroupName = "General")]
        public string PackingSlipCreateStatus => _source?.PackingSlipCreateStatus;

        /// <summary>
        /// WrappedValue and IsEmpty are overridden only to attach Browsable(false); they return the
        /// base values unchanged.
        /// </summary>
        [Browsable(false)]
        public override Order WrappedValue => base.WrappedValue;

        /// <summary>
        /// Changing the status also raises OrderIcon, because the icon getter returns placeholder
        /// images that depend on this value.
        /// </summary>
        [Browsable(false)]
        public RowViewModelStatus ContentStatus
        {
            get => _contentStatus;
            set
            {
                if (_contentStatus == value)
                {
                    return;
                }
                _contentStatus = value;
                OnPropertyChanged(nameof(OrderIcon));
                OnPropertyChanged(nameof(ContentStatus));
            }
        }

        [Browsable(false)]
        public long? ContentId => _source?.ReadyCloudId;

        [Browsable(false)]
        public com.nortetor.cordage.orders.Order CordageOrder => _source?.CordageOrder;

        [Browsable(false)]
        public override bool IsEmpty => base.IsEmpty;

        /// <summary>
        /// Set to true when the wrapped order reports SourceChanged. Nothing in this class sets it
        /// back to false.
        /// </summary>
        [Browsable(false)]
        public bool IsSynchronized
        {
            get => _isSynchronized;
            set
            {
                if (_isSynchronized == value)
                {
                    return;
                }
                _isSynchronized = value;
                OnPropertyChanged(nameof(IsSynchronized));
            }
        }

        /// <summary>
        /// Compares the order's billing status id with the short name of Paid. A null status gives false.
        /// </summary>
        [Browsable(false)]
        public bool IsPaid => EnumHelper.GetShortName(Model.Shipping.BillingStatus.Paid)
            .Equals(_source?.CordageOrder?.getBillingStatus()?.getId());

        [Browsable(false)]
        public BulkObservableCollection<Box> BoxItems => _source?.BoxItems;

        /// <summary>
        /// With a null source, the event wiring in the main constructor still attaches this
        /// object's own handlers, but no wrapped-order subscription is made.
        /// </summary>
        public OrderViewModel() : this(null) { }

        public OrderViewModel(Order source) : base(source)
        {
            // This handler listens to this object's own notifications. It drives the icon cache
            // reset and the derived-column refreshes.
            PropertyChanged += new PropertyChangedEventHandler(OrderViewModel_PropertyChanged);

            SourceChanged += OrderViewModel_SourceChanged;

            SubscribeSourceEvents(source);
        }

        /// <summary>
        /// The sources arrive as object. A value that is not an Order becomes null and makes the
        /// matching call a no-op, so the handler is dropped from the old order before being
        /// attached to the new one.
        /// </summary>
        private void OrderViewModel_SourceChanged(object sender, object oldSource, object newSource)
        {
            UnsubscribeSourceEvents(oldSource as Order);
            SubscribeSourceEvents(newSource as Order);
        }

        /// <summary>
        /// Removing first means a repeated call for the same order leaves exactly one handler
        /// attached. Removing a handler that is not attached has no effect on a C# event.
        /// </summary>
        protected virtual void SubscribeSourceEvents(Order order)
        {
            if (order == null)
                return;

            UnsubscribeSourceEvents(order);

            order.SourceChanged += WrappedOrder_SourceChanged;
        }

        protected virtual void UnsubscribeSourceEvents(Order order)
        {
            if (order == null)
                return;

            order.SourceChanged -= WrappedOrder_SourceChanged;
        }

        private void WrappedOrder_SourceChanged(object sender, object oldSource, object newSource)
        {
            IsSynchronized = true;
        }

        /// <summary>
        /// Any notification other than OrderIcon itself drops the cached icon and announces
        /// OrderIcon, so the next read recomputes it. Excluding OrderIcon matters because raising
        /// it here re-enters this handler; without the exclusion each pass would raise it again
        /// without end.
        /// </summary>
        private void OrderViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_source != null && e.PropertyName != nameof(OrderIcon))
            {
                OrderIcon = null;
                OnPropertyChanged(nameof(OrderIcon));
            }
            // "Tags" is matched as a literal name and mapped to the TagsAsString column that
            // formats the tags.
            if (e.PropertyName == "Tags")
            {
                OnPropertyChanged(nameof(TagsAsString));
            }
            else if (e.PropertyName == nameof(Order.EstimatedShipCost))
            {
                OnPropertyChanged(nameof(ShipCost));
                OnPropertyChanged(nameof(ShipPlusInsuranceCost));
            }
            else if (e.PropertyName == nameof(Order.ShipCost))
            {
                OnPropertyChanged(nameof(IsEstShipCostValuePresent));
            }
            else if (e.PropertyName == NameOf<ReadyShipper.Model.Box>.PropertyWithClass<NativeDBMoney>(b => b.InsuranceValue))
            {
                OnPropertyChanged(nameof(ShipPlusInsuranceCost));
            }
        }
    }
}
