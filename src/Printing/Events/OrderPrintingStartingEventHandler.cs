/*
 * Handler called with the order whose printing is starting.
 */
using ReadyShipper.Model;

namespace ReadyShipper.Printing.Events
{
    public delegate void OrderPrintingStartingEventHandler(Order order);
}
