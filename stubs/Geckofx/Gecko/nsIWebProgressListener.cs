// Stand-in for GeckoFX: the XPCOM interface told about the progress of a load or print job.
namespace Gecko
{
    public interface nsIWebProgressListener
    {
        void OnStateChange(nsIWebProgress aWebProgress, nsIRequest aRequest, uint aStateFlags, int aStatus);

        void OnProgressChange(nsIWebProgress aWebProgress, nsIRequest aRequest, int aCurSelfProgress,
            int aMaxSelfProgress, int aCurTotalProgress, int aMaxTotalProgress);

        void OnLocationChange(nsIWebProgress aWebProgress, nsIRequest aRequest, nsIURI aLocation, uint aFlags);

        void OnStatusChange(nsIWebProgress aWebProgress, nsIRequest aRequest, int aStatus, string aMessage);

        void OnSecurityChange(nsIWebProgress aWebProgress, nsIRequest aRequest, uint aState);
    }
}
