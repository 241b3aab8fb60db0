// Stand-in for the shipping engine (com.nortetor.*): asks FedEx to validate an order's shipment before it ships.
using com.nortetor.cordage.core;

namespace com.nortetor.cordage.fedex.ws
{
    public class ValidateShipmentTask
    {
        public ValidateShipmentTask(FedExShipModule module, long orderId)
        {
        }

        public BackgroundTask asBackgroundTask() => new BackgroundTask(run);

        // The shipment is validated by FedEx, which the stand-in cannot reach: nothing is validated.
        private void run()
        {
        }
    }
}
