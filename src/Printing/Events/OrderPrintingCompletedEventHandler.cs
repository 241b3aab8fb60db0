/*
 * Handler called with the order whose printing completed.
 */
using ReadyShipper.Model;

namespace ReadyShipper.Printing.Events
{
    public delegate void OrderPrintingCompletedEventHandler(Order order);
}
