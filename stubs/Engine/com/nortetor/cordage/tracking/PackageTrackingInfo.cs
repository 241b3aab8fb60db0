// Stand-in for the shipping engine (com.nortetor.*): the tracking information of one box, with its events.
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.tracking
{
    public class PackageTrackingInfo
    {
        private readonly java.util.List _trackingEventTemplates = new java.util.ArrayList();
        private DBString _customerName = DBString.UNSET;
        private DBLong _orderNumber = DBLong.UNSET;
        private DBString _trackingNumber = DBString.UNSET;
        private DBString _shipFrom = DBString.UNSET;
        private DBString _shipTo = DBString.UNSET;
        private DBString _singleParagraphInformation = DBString.UNSET;

        public PackageTrackingInfo(OrderBox box)
        {
        }

        public DBString getCustomerName() => _customerName;
        public void setCustomerName(DBString value) => _customerName = value;

        public DBLong getOrderNumber() => _orderNumber;
        public void setOrderNumber(DBLong value) => _orderNumber = value;

        public DBString getTrackingNumber() => _trackingNumber;
        public void setTrackingNumber(DBString value) => _trackingNumber = value;

        public DBString getShipFrom() => _shipFrom;
        public void setShipFrom(DBString value) => _shipFrom = value;

        public DBString getShipTo() => _shipTo;
        public void setShipTo(DBString value) => _shipTo = value;

        public DBString getSingleParagraphInformation() => _singleParagraphInformation;
        public void setSingleParagraphInformation(DBString value) => _singleParagraphInformation = value;

        /// <summary>The events, in the order they were added.</summary>
        public java.util.List getTrackingEventTemplates() => _trackingEventTemplates;

        public void addTrackingEventTemplate(TrackingEvent trackingEvent) => _trackingEventTemplates.add(trackingEvent);
    }
}
