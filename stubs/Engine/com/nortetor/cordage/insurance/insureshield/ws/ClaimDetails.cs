// Stand-in for the shipping engine (com.nortetor.*): the details of an insurance claim, stored as set.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.insurance.insureshield.ws
{
    public class ClaimDetails
    {
        private DBDate _lossDate = DBDate.UNSET;
        private LossCause _lossCause;
        private CommodityType _commodity;
        private DBString _quantity = DBString.UNSET;
        private DBMoney _merchandiseAmount = DBMoney.UNSET;
        private DBString _merchandiseDescription = DBString.UNSET;
        private DBString _damageDescription = DBString.UNSET;
        private DBBoolean _repairable = DBBoolean.UNSET;
        private DBString _additionalNotes = DBString.UNSET;

        // The shipment's tracking number, ship date and shipping amount come from the insurer, which the stand-in never asks.
        public DBString getTrackingNumber() => DBString.UNSET;

        public DBDate getShipDate() => DBDate.UNSET;

        public DBDate getLossDate() => _lossDate;
        public void setLossDate(DBDate value) => _lossDate = value ?? DBDate.UNSET;

        public LossCause getLossCause() => _lossCause;
        public void setLossCause(LossCause value) => _lossCause = value;

        public CommodityType getCommodity() => _commodity;
        public void setCommodity(CommodityType value) => _commodity = value;

        public DBString getQuantity() => _quantity;
        public void setQuantity(DBString value) => _quantity = value ?? DBString.UNSET;

        public DBMoney getMerchandiseAmount() => _merchandiseAmount;
        public void setMerchandiseAmount(DBMoney value) => _merchandiseAmount = value ?? DBMoney.UNSET;

        public DBMoney getShippingAmount() => DBMoney.UNSET;

        public DBString getMerchandiseDescription() => _merchandiseDescription;
        public void setMerchandiseDescription(DBString value) => _merchandiseDescription = value ?? DBString.UNSET;

        public DBString getDamageDescription() => _damageDescription;
        public void setDamageDescription(DBString value) => _damageDescription = value ?? DBString.UNSET;

        public DBBoolean getRepairable() => _repairable;
        public void setRepairable(DBBoolean value) => _repairable = value ?? DBBoolean.UNSET;

        public DBString getAdditionalNotes() => _additionalNotes;
        public void setAdditionalNotes(DBString value) => _additionalNotes = value ?? DBString.UNSET;
    }
}
