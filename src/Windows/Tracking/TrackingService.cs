using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.tracking;
using ReadyShipper.Model;

namespace ReadyShipper.Windows.Tracking
{
    /// <summary>
    /// Asks a carrier's tracking provider for the tracking information of the requested boxes.
    /// </summary>
    public static class TrackingService
    {
        public static IEnumerable<PackageTracking> RetrieveTrackingInforation(List<TrackingInformationRequest> requests, ITrackingInformationProvider provider)
        {
            return provider.getTrackingInformation(requests.ToJavaList())
                .ToNativeList<PackageTrackingInfo>()
                .Select(info => new PackageTracking(info))
                .ToList();
        }
    }
}
