// Stand-in for the shipping engine (com.nortetor.*): makes the Stamps.com SCAN form (manifest) of the day's shipped orders.
using com.nortetor.cordage.core;
using com.nortetor.cordage.shipping;

namespace com.nortetor.cordage.stamps
{
    public class StampsGenerateScanFormTask
    {
        public StampsGenerateScanFormTask(StampsShipModule module, LocalDailyShippedOrdersProvider shippedOrders)
        {
        }

        public BackgroundTask asBackgroundTask() => new BackgroundTask(run);

        // The form is made by Stamps.com, which the stand-in cannot reach: no form is made.
        private void run()
        {
        }
    }
}
