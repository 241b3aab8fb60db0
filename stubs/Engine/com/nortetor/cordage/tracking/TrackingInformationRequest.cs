// Stand-in for the shipping engine (com.nortetor.*): a request for the tracking information of one box.
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.tracking
{
    public class TrackingInformationRequest
    {
        private readonly DBType _trackingNumber;
        private readonly OrderBox _box;

        public TrackingInformationRequest(DBType trackingNumber, OrderBox box)
        {
            _trackingNumber = trackingNumber;
            _box = box;
        }

        public DBType getTrackingNumber() => _trackingNumber;

        public OrderBox getBox() => _box;
    }
}
