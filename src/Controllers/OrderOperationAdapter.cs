/*
 * Bridges the external shipping library's OrderOperation interface to local code: a ship call for
 * an order id goes to OrderShipmentController.Ship, and a print call queues a silent print on
 * PrintWorker.
 */
using ReadyShipper.Printing;

namespace ReadyShipper.Controllers
{
    public class OrderOperationAdapter : com.nortetor.cordage.shipping.OrderOperation
    {
        private readonly OrderShipmentController _shipment;
        private readonly PrintWorker _printer;

        public OrderOperationAdapter(OrderShipmentController shipment, PrintWorker printer)
        {
            _shipment = shipment;
            _printer = printer;
        }

        void com.nortetor.cordage.shipping.OrderOperation.ship(long id) => _shipment.Ship(id);

        void com.nortetor.cordage.shipping.OrderOperation.print(long id) => _printer.EnqueueSilentPrint(id);
    }
}
