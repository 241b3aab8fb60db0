/*
 * Read-only display wrapper over one tracking event: it passes the status through, formats the
 * date as a full date-time string, and strips HTML line breaks from the address.
 */
using System;
using ReadyShipper.Model;
using ReadyShipper.Utils.Extensions;


namespace ReadyShipper.ViewModels.Tracking {
    public class TrackingEventViewModel {
        private TrackingEvent _trackingEvent;

        public TrackingEventViewModel(TrackingEvent trackingEvent) {
            _trackingEvent = trackingEvent;
        }

        public string Status => _trackingEvent.Status;
        public string Date => _trackingEvent.Date.ToNativeDate().ToFullDateTimeString();
        public string Address => _trackingEvent.Address.Replace("<br />", "").Trim();
    }
}
