/*
 * Read-only wrapper over a library tracking event; Status, Date and Address call the wrapped
 * getters on every read, and Date keeps the java.util.Date type.
 */
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Model
{
    public class TrackingEvent
    {
        private com.nortetor.cordage.tracking.TrackingEvent _trackingEvent;

        public TrackingEvent(com.nortetor.cordage.tracking.TrackingEvent trackingEvent)
        {
            this._trackingEvent = trackingEvent;
        }

        public string Status { get { return _trackingEvent.getStatus(); } }
            
        public java.util.Date Date { get { return _trackingEvent.getDate(); } }

        public string Address { get { return _trackingEvent.getAddress(); } }
    }
}
