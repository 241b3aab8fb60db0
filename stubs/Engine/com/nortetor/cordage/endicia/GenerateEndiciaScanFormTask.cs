// Stand-in for the shipping engine (com.nortetor.*): makes the Endicia SCAN form (manifest) of the day's shipped orders.
using com.nortetor.cordage.core;
using com.nortetor.cordage.shipping;

namespace com.nortetor.cordage.endicia
{
    public class GenerateEndiciaScanFormTask
    {
        public GenerateEndiciaScanFormTask(EndiciaShipModule module, LocalDailyShippedOrdersProvider shippedOrders)
        {
        }

        public BackgroundTask asBackgroundTask() => new BackgroundTask(run);

        // The form is made by Endicia, which the stand-in cannot reach: no form is made.
        private void run()
        {
        }
    }
}
