// Stand-in for the shipping engine (com.nortetor.*): a carrier's source of package tracking information.
namespace com.nortetor.cordage.tracking
{
    public interface ITrackingInformationProvider
    {
        /// <summary>The carrier's name, which picks its logo.</summary>
        string getTrackingInformationProviderName();

        /// <summary>The carrier's terms of use of its tracking information.</summary>
        string getNotice();

        /// <summary>The PackageTrackingInfo of each requested box the carrier answered for.</summary>
        java.util.List getTrackingInformation(java.util.List requests);
    }
}
