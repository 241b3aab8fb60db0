/*
 * Read-write view over a library PackageTrackingInfo. Each property passes its get and set
 * straight to the wrapped object, so nothing is stored here, and changes show up for any other
 * holder of the same object. Values keep the library's DB wrapper types. TrackingEventTemplates
 * builds a new list of TrackingEvent wrappers on every read, so adding or removing entries in the
 * returned list leaves the wrapped info unchanged, and two reads give two separate lists.
 */
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Model
{
    public class PackageTracking
    {
        private com.nortetor.cordage.tracking.PackageTrackingInfo _packageTrackingInfo;

        public PackageTracking(com.nortetor.cordage.tracking.PackageTrackingInfo packageTrackingInfo)
        {
            // The wrapped object is held by reference; every property below reads it and writes to
            // it directly.
            this._packageTrackingInfo = packageTrackingInfo;
        }

        public DBString CustomerName
        {
            get
            {
                return _packageTrackingInfo.getCustomerName();
            }
            set
            {
                _packageTrackingInfo.setCustomerName(value);
            }
        }
        public DBLong OrderNumber
        {
            get
            {
                return _packageTrackingInfo.getOrderNumber();
            }
            set
            {
                _packageTrackingInfo.setOrderNumber(value);
            }
        }
        public DBString TrackingNumber
        {
            get
            {
                return _packageTrackingInfo.getTrackingNumber();
            }
            set
            {
                _packageTrackingInfo.setTrackingNumber(value);
            }
        }
        public DBString ShipFrom
        {
            get
            {
                return _packageTrackingInfo.getShipFrom();
            }
            set
            {
                _packageTrackingInfo.setShipFrom(value);
            }
        }
        public DBString ShipTo
        {
            get
            {
                return _packageTrackingInfo.getShipTo();
            }
            set
            {
                _packageTrackingInfo.setShipTo(value);
            }
        }
        
        public DBString SingleParagraphInformation
        {
            get
            {
                return _packageTrackingInfo.getSingleParagraphInformation();
            }
            set
            {
                _packageTrackingInfo.setSingleParagraphInformation(value);
            }
        }

        public List<TrackingEvent> TrackingEventTemplates
        {
            get
            {
                // The library collection is converted into a native list of tracking events, and
                // each event is wrapped in this namespace's TrackingEvent.
                return _packageTrackingInfo.getTrackingEventTemplates().ToNativeList<com.nortetor.cordage.tracking.TrackingEvent>()
                    .Select(trackingEvent => new TrackingEvent(trackingEvent))
                    .ToList();
            }
        }
    }
}
