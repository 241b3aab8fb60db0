// Stand-in for the shipping engine (com.nortetor.*): an order (addresses, boxes, statuses, ids, charges), stored as set.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace com.nortetor.cordage.orders
{
    public class Order : OrderBase
    {
        private readonly List<OrderBox> _boxes = new List<OrderBox>();
        private readonly List<OrderRelation> _parentRelations = new List<OrderRelation>();
        private readonly List<OrderRelation> _childRelations = new List<OrderRelation>();
        private readonly Dictionary<int, DBString> _customFields = new Dictionary<int, DBString>();
        private string _id;
        private DBType _orderNumber = DBLong.UNSET;
        private DBType _orderNumberString = DBString.UNSET;
        private DBLong _importTime = DBLong.UNSET;
        private long _orderDate;
        private DBType _shipVia = DBString.UNSET;
        private DBType _shipType = DBString.UNSET;
        private ShippingStatus _shippingStatus = ShippingStatus.UNFULFILLED;
        private BillingStatus _billingStatus = BillingStatus.PENDING;
        private OrderAddress _fromAddress;
        private OrderAddress _alternateFromAddress;
        private OrderAddress _brokerAddress;
        private OrderAddress _importerAddress;
        private OrderAddress _codRecipientAddress;
        private DBLong _readyCloudId = DBLong.UNSET;
        private DBLong _shipTime = DBLong.UNSET;
        private DBLong _futureShipDate = DBLong.UNSET;
        private string _shippingProfile;
        private DBDate _printDate = DBDate.UNSET;
        private DBDate _packingSlipCreateDate = DBDate.UNSET;
        private DBBoolean _onHold = DBBoolean.UNSET;
        private DBBoolean _gift = DBBoolean.UNSET;
        private DBString _message = DBString.UNSET;
        private DBString _customTermsAndConditions = DBString.UNSET;
        private DBString _poNumber = DBString.UNSET;
        private DBString _invoiceNo = DBString.UNSET;
        private DBString _customerNo = DBString.UNSET;
        private DBString _payment = DBString.UNSET;
        private DBString _reference1 = DBString.UNSET;
        private DBString _reference2 = DBString.UNSET;
        private DBString _estimatedDeliveryDate = DBString.UNSET;
        private DBInt _shippingZone = DBInt.UNSET;
        private DBString _incoterm = DBString.UNSET;
        private DBBoolean _addressServiceRequested = DBBoolean.UNSET;
        private DBBoolean _flatRate = DBBoolean.UNSET;
        private DBBoolean _noWeekendDelivery = DBBoolean.UNSET;
        private DBBoolean _noHolidayDelivery = DBBoolean.UNSET;
        private DBMoney _shipCost = DBMoney.UNSET;
        private DBMoney _estimatedShipCost = DBMoney.UNSET;
        private DBMoney _subTotal = DBMoney.UNSET;
        private DBMoney _snH = DBMoney.UNSET;
        private DBMoney _tax = DBMoney.UNSET;
        private DBMoney _total = DBMoney.UNSET;
        private List<string> _tags = new List<string>();
        private bool _dirty;

        public Order()
        {
        }

        internal void changed()
        {
            _dirty = true;
        }

        public string getId() => _id;
        public void setId(string id) { _id = id; changed(); }

        public void setOrderNumber(DBType orderNumber) { _orderNumber = orderNumber; changed(); }
        public void setOrderNumberString(DBType orderNumber) { _orderNumberString = orderNumber; changed(); }

        public DBType getOrderNumberEffective()
        {
            return _orderNumberString != null && _orderNumberString.isSet() ? _orderNumberString : _orderNumber;
        }

        public string getDisplayName()
        {
            var number = getOrderNumberEffective();
            return !string.IsNullOrEmpty(_id) ? _id : number != null && number.isSet() ? number.toString() : "";
        }

        // Values the cloud order service gives an order; the stand-in reaches no service, so they stay unset.
        public DBString getUrl() => DBString.UNSET;
        public DBString getSource() => DBString.UNSET;
        public DBString getSourceAccount() => DBString.UNSET;
        public DBMoney getImportedSubTotal() => DBMoney.UNSET;
        public DBMoney getImportedSnH() => DBMoney.UNSET;
        public DBMoney getImportedTax() => DBMoney.UNSET;
        public DBMoney getImportedTotal() => DBMoney.UNSET;

        // Values a carrier gives when it ships; nothing ships here, so they stay unset.
        public DBString getShipperAccountName() => DBString.UNSET;
        public DBMoney getBilledShipCost() => DBMoney.UNSET;
        public DBType getShippedWithProfileName() => DBString.UNSET;

        // Costs come from rates and insurance quotes, which the stand-in never gets.
        public DBMoney getCalculatedInsuranceCost() => DBMoney.UNSET;
        public DBMoney getShipPlusInsuranceCost() => DBMoney.UNSET;

        public DBLong getImportTime() => _importTime;
        public void setImportTime(DBLong importTime) { _importTime = importTime; changed(); }

        /// <summary>Order date as Unix time (seconds).</summary>
        public long getOrderDate() => _orderDate;
        public void setOrderDate(long orderDate) { _orderDate = orderDate; changed(); }

        /// <summary>The order date as ISO-8601 text (UTC); unset without an order date.</summary>
        public DBType getOrderedAtString()
        {
            return _orderDate != 0
                ? DBString.of(System.DateTimeOffset.FromUnixTimeSeconds(_orderDate).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture))
                : DBString.UNSET;
        }

        public DBType getShipVia() => _shipVia;
        public void setShipVia(DBType shipVia) { _shipVia = shipVia; changed(); }
        public DBType getShipType() => _shipType;
        public void setShipType(DBType shipType) { _shipType = shipType; changed(); }

        public ShippingStatus getShippingStatus() => _shippingStatus;
        public void setShippingStatus(ShippingStatus status) { _shippingStatus = status; changed(); }
        public BillingStatus getBillingStatus() => _billingStatus;
        public void setBillingStatus(BillingStatus status) { _billingStatus = status; changed(); }

        public bool hasShipped() => _shippingStatus == ShippingStatus.FULFILLED;
        public bool isEditableEffective() => !hasShipped();

        public OrderAddress getFromAddress() => _fromAddress;
        public void setFromAddress(OrderAddress address) { _fromAddress = address; changed(); }
        public OrderAddress getAlternateFromAddress() => _alternateFromAddress;
        public void setAlternateFromAddress(OrderAddress address) { _alternateFromAddress = address; changed(); }
        public OrderAddress getBrokerAddress() => _brokerAddress;
        public void setBrokerAddress(OrderAddress address) { _brokerAddress = address; changed(); }
        public OrderAddress getImporterAddress() => _importerAddress;
        public void setImporterAddress(OrderAddress address) { _importerAddress = address; changed(); }
        public OrderAddress getCodRecipientAddress() => _codRecipientAddress;
        public void setCodRecipientAddress(OrderAddress address) { _codRecipientAddress = address; changed(); }

        public DBLong getReadyCloudId() => _readyCloudId;
        public void setReadyCloudId(DBLong id) { _readyCloudId = id; changed(); }

        public long? getReadyCloudIdLong()
        {
            return _readyCloudId != null && _readyCloudId.isSet() ? _readyCloudId.longValue() : (long?)null;
        }

        /// <summary>The cloud id when the order has one, 0 for an order only kept locally.</summary>
        public long getTrueIdLong() => getReadyCloudIdLong() ?? 0;

        public DBLong getShipTime() => _shipTime;
        public void setShipTime(DBLong shipTime) { _shipTime = shipTime; changed(); }
        public DBLong getFutureShipDate() => _futureShipDate;
        public void setFutureShipDate(DBLong date) { _futureShipDate = date; changed(); }

        public string getShippingProfile() => _shippingProfile;
        public void setShippingProfile(string profileId) { _shippingProfile = profileId; changed(); }
        public string getEffectiveShippingProfile() => _shippingProfile ?? "";

        public DBDate getPrintDate() => _printDate;
        public void setPrintDate(DBDate date) { _printDate = date; changed(); }
        public DBDate getPackingSlipCreateDate() => _packingSlipCreateDate;
        public void setPackingSlipCreateDate(DBDate date) { _packingSlipCreateDate = date; changed(); }

        public DBBoolean getOnHold() => _onHold;
        public void setOnHold(DBBoolean onHold) { _onHold = onHold; changed(); }
        public DBBoolean getGift() => _gift;
        public void setGift(DBBoolean gift) { _gift = gift; changed(); }
        public DBString getMessage() => _message;
        public void setMessage(DBString message) { _message = message; changed(); }
        public DBString getCustomTermsAndConditions() => _customTermsAndConditions;
        public void setCustomTermsAndConditions(DBString terms) { _customTermsAndConditions = terms; changed(); }
        public DBString getPONumber() => _poNumber;
        public void setPONumber(DBString poNumber) { _poNumber = poNumber; changed(); }
        public DBString getInvoiceNo() => _invoiceNo;
        public void setInvoiceNo(DBString invoiceNo) { _invoiceNo = invoiceNo; changed(); }
        public DBString getCustomerNo() => _customerNo;
        public void setCustomerNo(DBString customerNo) { _customerNo = customerNo; changed(); }
        public DBString getPayment() => _payment;
        public void setPayment(DBString payment) { _payment = payment; changed(); }
        public DBString getReference1() => _reference1;
        public void setReference1(DBString reference) { _reference1 = reference; changed(); }
        public DBString getReference2() => _reference2;
        public void setReference2(DBString reference) { _reference2 = reference; changed(); }
        public DBString getEstimatedDeliveryDate() => _estimatedDeliveryDate;
        public void setEstimatedDeliveryDate(DBString date) { _estimatedDeliveryDate = date; changed(); }
        public DBInt getShippingZone() => _shippingZone;
        public void setShippingZone(DBInt zone) { _shippingZone = zone; changed(); }
        public DBString getIncoterm() => _incoterm;
        public void setIncoterm(DBString incoterm) { _incoterm = incoterm; changed(); }

        // USPS options of the order.
        public DBBoolean getAddressServiceRequested() => _addressServiceRequested;
        public void setAddressServiceRequested(DBBoolean value) { _addressServiceRequested = value; changed(); }
        public DBBoolean getFlatRate() => _flatRate;
        public void setFlatRate(DBBoolean value) { _flatRate = value; changed(); }
        public DBBoolean getNoWeekendDelivery() => _noWeekendDelivery;
        public void setNoWeekendDelivery(DBBoolean value) { _noWeekendDelivery = value; changed(); }
        public DBBoolean getNoHolidayDelivery() => _noHolidayDelivery;
        public void setNoHolidayDelivery(DBBoolean value) { _noHolidayDelivery = value; changed(); }

        /// <summary>Custom field 1 to 5.</summary>
        public DBString getCustomField(int number) => _customFields.TryGetValue(number, out var value) ? value : DBString.UNSET;
        public void setCustomField(int number, DBString value) { _customFields[number] = value; changed(); }

        public DBMoney getShipCost() => _shipCost;
        public void setShipCost(DBMoney cost) { _shipCost = cost; changed(); }
        public DBMoney getEstimatedShipCost() => _estimatedShipCost;
        public void setEstimatedShipCost(DBMoney cost) { _estimatedShipCost = cost; changed(); }
        public DBMoney getSubTotal() => _subTotal;
        public void setSubTotal(DBMoney amount) { _subTotal = amount; changed(); }
        public DBMoney getSnH() => _snH;
        public void setSnH(DBMoney amount) { _snH = amount; changed(); }
        public DBMoney getTax() => _tax;
        public void setTax(DBMoney amount) { _tax = amount; changed(); }
        public DBMoney getTotal() => _total;
        public void setTotal(DBMoney amount) { _total = amount; changed(); }

        public string[] getTags() => _tags.ToArray();
        public void setTags(string[] tags) { _tags = (tags ?? new string[0]).ToList(); changed(); }

        /// <summary>Adds the tags (strings) the order does not have yet.</summary>
        public void addTags(java.util.List tags)
        {
            foreach (var tag in tags.toArray().OfType<string>().Where(tag => !_tags.Contains(tag)))
            {
                _tags.Add(tag);
            }
            changed();
        }

        public OrderBox addBox()
        {
            return addBox(new OrderBox());
        }

        public OrderBox addBox(OrderBox box)
        {
            box.setOrder(this);
            _boxes.Add(box);
            changed();
            return box;
        }

        public void removeBox(OrderBox box)
        {
            if (_boxes.Remove(box))
            {
                box.setOrder(null);
                changed();
            }
        }

        public OrderBox getBox(int index) => _boxes[index];
        public java.util.List getBoxesBag() => new java.util.ArrayList(_boxes);
        public OrderBox[] getVisibleBoxes() => _boxes.ToArray();

        public java.util.List getItemsBag()
        {
            return new java.util.ArrayList(_boxes.SelectMany(box => box.getItems()));
        }

        /// <summary>The relations (OrderRelation) to the orders this one was split or combined from.</summary>
        public java.util.List getParentRelations() => new java.util.ArrayList(_parentRelations);

        /// <summary>The relations (OrderRelation) to the orders split or combined from this one.</summary>
        public java.util.List getChildRelations() => new java.util.ArrayList(_childRelations);

        public bool isParentRelation(OrderRelationType type)
        {
            return _childRelations.Any(relation => relation.getRelationType() == type);
        }

        public java.util.List getChildOrderIds(OrderRelationType type)
        {
            return new java.util.ArrayList(_childRelations.Where(relation => relation.getRelationType() == type).Select(relation => relation.getOrderId()));
        }

        public bool isOrderDirty() => _dirty;
        public void clearDiff() => _dirty = false;
    }
}
