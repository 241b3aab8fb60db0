// Stand-in for the shipping engine (com.nortetor.*): a box of an order (items, weight, packaging), stored as set.
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.model;
using com.nortetor.cordage.packagings;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.orders
{
    public class OrderBox : ModelEntry
    {
        private readonly List<OrderItem> _items = new List<OrderItem>();
        private Order _order;
        private DBWeight _weight = DBWeight.UNSET;
        private Packaging _packaging;
        private DBLength _packagingWidth = DBLength.UNSET;
        private DBLength _packagingHeight = DBLength.UNSET;
        private DBLength _packagingLength = DBLength.UNSET;
        private DBType _packageType = DBString.UNSET;
        private DBString _deliveryConfirmation = DBString.UNSET;
        private DBString _description = DBString.UNSET;
        private DBString _hazmat = DBString.UNSET;
        private DBString _insuranceType = DBString.UNSET;
        private DBString _insuranceTransactionId = DBString.UNSET;
        private DBMoney _declaredValue = DBMoney.UNSET;
        private DBMoney _insuranceValue = DBMoney.UNSET;
        private DBMoney _shipCost = DBMoney.UNSET;
        private DBWeight _overrideWeight = DBWeight.UNSET;
        private DBWeight _dryIceWeight = DBWeight.UNSET;
        private DBBoolean _dryIce = DBBoolean.UNSET;
        private DBBoolean _nonMachinable = DBBoolean.UNSET;
        private DBBoolean _quickShipInternational = DBBoolean.UNSET;

        public OrderBox()
        {
        }

        public Order getOrder() => _order;
        internal void setOrder(Order order) => _order = order;

        public Order getOrderOrThrow()
        {
            if (_order == null)
            {
                throw new java.lang.RuntimeException("The box belongs to no order");
            }
            return _order;
        }

        /// <summary>1-based position among the order's visible boxes, 0 when the box is in no order.</summary>
        public int getVisibleBoxNumber()
        {
            return _order == null ? 0 : System.Array.IndexOf(_order.getVisibleBoxes(), this) + 1;
        }

        /// <summary>The box as the engine names it in messages.</summary>
        public string toString() => $"Box {getVisibleBoxNumber()}";

        public DBWeight getWeight() => _weight;
        public void setWeight(DBWeight weight) => _weight = weight;
        public Packaging getPackaging() => _packaging;
        public void setPackaging(Packaging packaging) => _packaging = packaging;
        public DBLength getPackagingWidth() => _packagingWidth;
        public void setPackagingWidth(DBLength width) => _packagingWidth = width;
        public DBLength getPackagingHeight() => _packagingHeight;
        public void setPackagingHeight(DBLength height) => _packagingHeight = height;
        public DBLength getPackagingLength() => _packagingLength;
        public void setPackagingLength(DBLength length) => _packagingLength = length;
        public DBType getPackageType() => _packageType;
        public void setPackageType(DBType packageType) => _packageType = packageType;

        // A tracking number and an insurance status come from the carrier and the insurer; the stand-in reaches neither.
        public DBString getTrackingNumber() => DBString.UNSET;
        public DBString getInsuranceStatus() => DBString.UNSET;

        public DBString getDeliveryConfirmation() => _deliveryConfirmation;
        public void setDeliveryConfirmation(DBString value) => _deliveryConfirmation = value;
        public DBString getDescription() => _description;
        public void setDescription(DBString description) => _description = description;
        public DBString getHazmat() => _hazmat;
        public void setHazmat(DBString hazmat) => _hazmat = hazmat;
        public DBString getInsuranceType() => _insuranceType;
        public void setInsuranceType(DBString type) => _insuranceType = type;
        public DBString getInsuranceTransactionId() => _insuranceTransactionId;
        public void setInsuranceTransactionId(DBString id) => _insuranceTransactionId = id;
        public DBMoney getDeclaredValue() => _declaredValue;
        public void setDeclaredValue(DBMoney value) => _declaredValue = value;
        public DBMoney getInsuranceValue() => _insuranceValue;
        public void setInsuranceValue(DBMoney value) => _insuranceValue = value;
        public DBMoney getShipCost() => _shipCost;
        public void setShipCost(DBMoney cost) => _shipCost = cost;
        public DBWeight getOverrideWeight() => _overrideWeight;
        public void setOverrideWeight(DBWeight weight) => _overrideWeight = weight;
        public DBWeight getDryIceWeight() => _dryIceWeight;
        public void setDryIceWeight(DBWeight weight) => _dryIceWeight = weight;
        public DBBoolean getDryIce() => _dryIce;
        public void setDryIce(DBBoolean dryIce) => _dryIce = dryIce;
        public DBBoolean getNonMachinable() => _nonMachinable;
        public void setNonMachinable(DBBoolean nonMachinable) => _nonMachinable = nonMachinable;
        public DBBoolean getQuickShipInternational() => _quickShipInternational;
        public void setQuickShipInternational(DBBoolean quickShip) => _quickShipInternational = quickShip;

        /// <summary>The weight the box ships with: the overriding weight when set, else the box's weight.</summary>
        public DBWeight getTotalWeight() => _overrideWeight != null && _overrideWeight.isSet() ? _overrideWeight : _weight;

        /// <summary>The payments a COD shipment of the box accepts; they come from the carrier, so none are known.</summary>
        public com.nortetor.orders.box.OrderBoxShipOptions.CodAcceptablePayment[] getCodAcceptablePayments()
        {
            return new com.nortetor.orders.box.OrderBoxShipOptions.CodAcceptablePayment[0];
        }

        public OrderItem addBlankItem()
        {
            var item = new OrderItem();
            addItem(item);
            return item;
        }

        public void addItem(OrderItem item)
        {
            addItem(_items.Count, item);
        }

        public void addItem(int index, OrderItem item)
        {
            item.setBox(this);
            _items.Insert(index, item);
        }

        public void removeItem(int index)
        {
            var item = _items[index];
            _items.RemoveAt(index);
            item.setBox(null);
        }

        internal void removeItem(OrderItem item)
        {
            _items.Remove(item);
            item.setBox(null);
        }

        public OrderItem getItem(int index) => _items[index];
        public OrderItem[] getItems() => _items.ToArray();
        public java.util.List getItemsBag() => new java.util.ArrayList(_items);

        public int getItemQuantityCount()
        {
            return getItems().Sum(item => item.getQuantity() != null && item.getQuantity().isSet() ? item.getQuantity().intValue() : 0);
        }
    }
}
