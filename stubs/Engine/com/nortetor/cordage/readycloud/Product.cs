// Stand-in for the shipping engine (com.nortetor.*): a product (SKU) of the cloud order service, stored as set.
using com.nortetor.cordage.model;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.readycloud
{
    public class Product : ModelEntry
    {
        private DBString _partNumber = DBString.UNSET;
        private DBString _description = DBString.UNSET;
        private DBInt _quantity = DBInt.UNSET;
        private DBLong _createdAt = DBLong.UNSET;
        private DBString _link = DBString.UNSET;
        private DBString _pickLocation = DBString.UNSET;
        private DBWeight _unitWeight = DBWeight.UNSET;
        private DBMoney _price = DBMoney.UNSET;
        private DBString _commodityCode = DBString.UNSET;
        private DBString _originCountryCode = DBString.UNSET;
        private DBBoolean _jointProduction = DBBoolean.UNSET;
        private DBString _netcostCode = DBString.UNSET;
        private DBLong _netcostBeginDate = DBLong.UNSET;
        private DBLong _netcostEndDate = DBLong.UNSET;
        private DBString _producerInfoCode = DBString.UNSET;
        private DBString _preferenceCriteriaCode = DBString.UNSET;
        private DBString _scheduleBCommodityCode = DBString.UNSET;
        private DBString _exportTypeCode = DBString.UNSET;
        private DBString _condition = DBString.UNSET;
        private bool _dirty;

        public Product()
        {
        }

        // The product's key and address at the cloud service; the stand-in reaches no service, so they stay unset.
        public DBLong getPk() => DBLong.UNSET;
        public DBString getUrl() => DBString.UNSET;

        /// <summary>Whether the product changed since it was last stored.</summary>
        public bool isDirty() => _dirty;
        public void setDirty(bool dirty) => _dirty = dirty;

        private T changed<T>(T value)
        {
            _dirty = true;
            return value;
        }

        public DBString getPartNumber() => _partNumber;
        public void setPartNumber(DBString partNumber) => _partNumber = changed(partNumber);
        public DBString getDescription() => _description;
        public void setDescription(DBString description) => _description = changed(description);
        public DBInt getQuantity() => _quantity;
        public void setQuantity(DBInt quantity) => _quantity = changed(quantity);
        public DBLong getCreatedAt() => _createdAt;
        public void setCreatedAt(DBLong createdAt) => _createdAt = changed(createdAt);
        public DBString getLink() => _link;
        public void setLink(DBString link) => _link = changed(link);
        public DBString getPickLocation() => _pickLocation;
        public void setPickLocation(DBString location) => _pickLocation = changed(location);
        public DBWeight getUnitWeight() => _unitWeight;
        public void setUnitWeight(DBWeight weight) => _unitWeight = changed(weight);
        public DBMoney getPrice() => _price;
        public void setPrice(DBMoney price) => _price = changed(price);
        public DBString getCommodityCode() => _commodityCode;
        public void setCommodityCode(DBString code) => _commodityCode = changed(code);
        public DBString getOriginCountryCode() => _originCountryCode;
        public void setOriginCountryCode(DBString code) => _originCountryCode = changed(code);
        public DBBoolean getJointProduction() => _jointProduction;
        public void setJointProduction(DBBoolean jointProduction) => _jointProduction = changed(jointProduction);
        public DBString getNetcostCode() => _netcostCode;
        public void setNetcostCode(DBString code) => _netcostCode = changed(code);
        public DBLong getNetcostBeginDate() => _netcostBeginDate;
        public void setNetcostBeginDate(DBLong date) => _netcostBeginDate = changed(date);
        public DBLong getNetcostEndDate() => _netcostEndDate;
        public void setNetcostEndDate(DBLong date) => _netcostEndDate = changed(date);
        public DBString getProducerInfoCode() => _producerInfoCode;
        public void setProducerInfoCode(DBString code) => _producerInfoCode = changed(code);
        public DBString getPreferenceCriteriaCode() => _preferenceCriteriaCode;
        public void setPreferenceCriteriaCode(DBString code) => _preferenceCriteriaCode = changed(code);
        public DBString getScheduleBCommodityCode() => _scheduleBCommodityCode;
        public void setScheduleBCommodityCode(DBString code) => _scheduleBCommodityCode = changed(code);
        public DBString getExportTypeCode() => _exportTypeCode;
        public void setExportTypeCode(DBString code) => _exportTypeCode = changed(code);
        public DBString getCondition() => _condition;
        public void setCondition(DBString condition) => _condition = changed(condition);

        /// <summary>Takes each value this product lacks from the duplicate; true when any was taken.</summary>
        public bool merge(Product duplicate)
        {
            var taken = false;
            T take<T>(T mine, T theirs) where T : DBType
            {
                if ((mine == null || !mine.isSet()) && theirs != null && theirs.isSet())
                {
                    taken = true;
                    _dirty = true;
                    return theirs;
                }
                return mine;
            }

            _description = take(_description, duplicate._description);
            _quantity = take(_quantity, duplicate._quantity);
            _link = take(_link, duplicate._link);
            _pickLocation = take(_pickLocation, duplicate._pickLocation);
            _unitWeight = take(_unitWeight, duplicate._unitWeight);
            _price = take(_price, duplicate._price);
            _commodityCode = take(_commodityCode, duplicate._commodityCode);
            _originCountryCode = take(_originCountryCode, duplicate._originCountryCode);
            _jointProduction = take(_jointProduction, duplicate._jointProduction);
            _netcostCode = take(_netcostCode, duplicate._netcostCode);
            _netcostBeginDate = take(_netcostBeginDate, duplicate._netcostBeginDate);
            _netcostEndDate = take(_netcostEndDate, duplicate._netcostEndDate);
            _producerInfoCode = take(_producerInfoCode, duplicate._producerInfoCode);
            _preferenceCriteriaCode = take(_preferenceCriteriaCode, duplicate._preferenceCriteriaCode);
            _scheduleBCommodityCode = take(_scheduleBCommodityCode, duplicate._scheduleBCommodityCode);
            _exportTypeCode = take(_exportTypeCode, duplicate._exportTypeCode);
            _condition = take(_condition, duplicate._condition);
            return taken;
        }
    }
}
