using System;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Utils.Updater;

namespace ReadyShipper.ReadyCloud
{
    /// <summary>
    /// Saves changed orders in the background, once no new change has come for a few seconds.
    /// A failed save is logged and the order stays dirty, so its next change saves it again.
    /// </summary>
    public class OrderUpdater : Updater<Order>
    {
        public static OrderUpdater Instance { get; } = new OrderUpdater();

        private OrderUpdater() : base(3000)
        {
        }

        public void Update(Order order)
        {
            Update(order, UpdaterAction.Update);
        }

        protected override void CreateTarget(Order target)
        {
            OrderController.Instance.Create(target.CordageOrder);
        }

        protected override void UpdateTarget(Order target)
        {
            try
            {
                OrderController.Instance.Update(target);
            }
            catch (Exception ex)
            {
                ex.Log($"Failed to save order {target.OrderNumber}.");
            }
        }

        protected override void DeleteTarget(Order target)
        {
            try
            {
                OrderController.Instance.Delete(target.ReadyCloudId);
            }
            catch (Exception ex)
            {
                ex.Log($"Failed to delete order {target.OrderNumber}.");
            }
        }
    }
}
