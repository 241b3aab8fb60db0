/*
 * Specializes the on-demand table for orders, their rows and their controller.
 */
using ReadyShipper.Controllers;
using ReadyShipper.Model;

namespace ReadyShipper.ViewModels.Tables
{
    public abstract class OrdersTableViewModel : CompactTableViewModel<Order, OrderViewModel, OrdersTableController>
    {
    }
}
