// Stand-in for the shipping engine (com.nortetor.*): an item in an order's box (SKU, quantity, customs data), stored as set.
using com.nortetor.cordage.model;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.orders
{
    public class OrderItem : ModelEntry
    {
        private OrderBox _box;
        private DBString _itemId = DBString.UNSET;
        private DBString _partNumber = DBString.UNSET;
        private DBString _description = DBString.UNSET;
        private DBString _code = DBString.UNSET;
        private DBString _pickLocation = DBString.UNSET;
        private DBString _link = DBString.UNSET;
        private DBString _imageLink = DBString.UNSET;
        private DBString _originCountryCode = DBString.UNSET;
        private DBString _commodityCode = DBString.UNSET;
        private DBString _netcostCode = DBString.UNSET;
        private DBString _producerInfo = DBString.UNSET;
        private DBString _preferenceCriteriaCode = DBString.UNSET;
        private DBString _scheduleBCommodityCode = DBString.UNSET;
        private DBString _exportTypeCode = DBString.UNSET;
        private DBString _condition = DBString.UNSET;
        private DBInt _quantity = DBInt.UNSET;
        private DBWeight _weight = DBWeight.UNSET;
        private DBMoney _unitPrice = DBMoney.UNSET;
        private DBLong _netcostBeginDate = DBLong.UNSET;
        private DBLong _netcostEndDate = DBLong.UNSET;
        private DBBoolean _jointProduction = DBBoolean.UNSET;

        public OrderItem()
        {
        }

        public OrderBox getBox() => _box;
        internal void setBox(OrderBox box) => _box = box;

        // The item's address and creation time at the cloud order service; the stand-in reaches no service.
        public DBString getUrl() => DBString.UNSET;
        public DBLong getCreatedAt() => DBLong.UNSET;

        public DBString getItemId() => _itemId;
        public void setItemId(DBString itemId) => _itemId = itemId;
        public DBString getPartNumber() => _partNumber;
        public void setPartNumber(DBString partNumber) => _partNumber = partNumber;
        public DBString getDescription() => _description;
        public void setDescription(DBString description) => _description = description;
        public DBString getCode() => _code;
        public void setCode(DBString code) => _code = code;
        public DBString getPickLocation() => _pickLocation;
        public void setPickLocation(DBString location) => _pickLocation = location;
        public DBString getLink() => _link;
        public void setLink(DBString link) => _link = link;
        public DBString getImageLink() => _imageLink;
        public void setImageLink(DBString link) => _imageLink = link;
        public DBString getOriginCountryCode() => _originCountryCode;
        public void setOriginCountryCode(DBString code) => _originCountryCode = code;
        public DBString getCommodityCode() => _commodityCode;
        public void setCommodityCode(DBString code) => _commodityCode = code;
        public DBString getNetcostCode() => _netcostCode;
        public void setNetcostCode(DBString code) => _netcostCode = code;
        public DBString getProducerInfo() => _producerInfo;
        public void setProducerInfo(DBString info) => _producerInfo = info;
        public DBString getPreferenceCriteriaCode() => _preferenceCriteriaCode;
        public void setPreferenceCriteriaCode(DBString code) => _preferenceCriteriaCode = code;
        public DBString getScheduleBCommodityCode() => _scheduleBCommodityCode;
        public void setScheduleBCommodityCode(DBString code) => _scheduleBCommodityCode = code;
        public DBString getExportTypeCode() => _exportTypeCode;
        public void setExportTypeCode(DBString code) => _exportTypeCode = code;
        public DBString getCondition() => _condition;
        public void setCondition(DBString condition) => _condition = condition;
        public DBInt getQuantity() => _quantity;
        public void setQuantity(DBInt quantity) => _quantity = quantity;
        public DBWeight getWeight() => _weight;
        public void setWeight(DBWeight weight) => _weight = weight;
        public DBMoney getUnitPrice() => _unitPrice;
        public void setUnitPrice(DBMoney price) => _unitPrice = price;
        public DBLong getNetcostBeginDate() => _netcostBeginDate;
        public void setNetcostBeginDate(DBLong date) => _netcostBeginDate = date;
        public DBLong getNetcostEndDate() => _netcostEndDate;
        public void setNetcostEndDate(DBLong date) => _netcostEndDate = date;
        public DBBoolean getJointProduction() => _jointProduction;
        public void setJointProduction(DBBoolean jointProduction) => _jointProduction = jointProduction;

        public bool inTheSameBox(OrderItem other) => other != null && _box != null && _box == other._box;

        public void moveToBox(OrderBox target)
        {
            _box?.removeItem(this);
            target.addItem(this);
        }

        /// <summary>Moves the given quantity: the whole item when it has no more, otherwise a copy with that quantity.</summary>
        public void moveToBox(int quantity, OrderBox target)
        {
            if (_quantity == null || !_quantity.isSet() || _quantity.intValue() <= quantity)
            {
                moveToBox(target);
                return;
            }
            setQuantity(DBInt.of(_quantity.intValue() - quantity));
            var part = (OrderItem)MemberwiseClone();
            part._box = null;
            part.setQuantity(DBInt.of(quantity));
            target.addItem(part);
        }
    }
}
