// Stand-in for the shipping engine (com.nortetor.*): registers the program's version with FedEx.
using com.nortetor.cordage.core;

namespace com.nortetor.cordage.fedex
{
    public class VersionCaptureTask
    {
        public FedExShipModule module;

        public BackgroundTask asBackgroundTask() => new BackgroundTask(run);

        // The version is captured by FedEx, which the stand-in cannot reach: nothing is sent.
        private void run()
        {
        }
    }
}
