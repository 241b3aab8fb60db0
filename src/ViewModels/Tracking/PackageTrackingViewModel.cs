/*
 * Wraps one PackageTracking as text for the tracking window. Each text property calls toString on
 * its value at every read and gives null when the value is missing; the events are wrapped once,
 * when the view model is built.
 */
using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Tracking
{
    /// <summary>
    /// One package's page of the tracking window: who and where, and either the carrier's single
    /// paragraph or its list of events.
    /// </summary>
    public class PackageTrackingViewModel : PropertyNotifier
    {
        private readonly PackageTracking _packageTracking;

        public PackageTrackingViewModel(PackageTracking packageTracking)
        {
            _packageTracking = packageTracking;
            // ToList takes a snapshot, so events added to the tracking after this point are not
            // shown.
            TrackingEvents = packageTracking.TrackingEventTemplates.Select(e => new TrackingEventViewModel(e)).ToList();
        }

        public string TrackingNumber => _packageTracking.TrackingNumber?.toString();
        public string OrderNumber => _packageTracking.OrderNumber?.toString();
        public string CustomerName => _packageTracking.CustomerName?.toString();
        public string ShipFrom => _packageTracking.ShipFrom?.toString();
        public string ShipTo => _packageTracking.ShipTo?.toString();
        public string SingleParagraphInformation => _packageTracking.SingleParagraphInformation?.toString();

        public List<TrackingEventViewModel> TrackingEvents { get; }
    }
}
