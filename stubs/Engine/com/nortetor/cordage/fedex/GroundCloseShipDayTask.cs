// Stand-in for the shipping engine (com.nortetor.*): closes the FedEx Ground ship day and saves its reports.
using com.nortetor.cordage.core;

namespace com.nortetor.cordage.fedex
{
    public class GroundCloseShipDayTask
    {
        public GroundCloseShipDayTask(FedExShipModule module)
        {
        }

        public BackgroundTask asBackgroundTask() => new BackgroundTask(run);

        // The ship day is closed by FedEx, which the stand-in cannot reach: nothing is closed.
        private void run()
        {
        }
    }
}
