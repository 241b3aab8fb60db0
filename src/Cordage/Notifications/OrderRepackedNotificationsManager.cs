/*
 * Refreshes a buffered order when the base observer reports it repacked: handler rebuilds the
 * order's box items and raises a "Boxes" change, and ids not in OrderBuffer are ignored. Post
 * hands an id to the base post.
 */
using com.nortetor.cordage.orders.notification;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;

namespace ReadyShipper.Cordage.Notifications {
  public class OrderRepackedNotificationsManager : com.nortetor.cordage.orders.notification.OrderRepackedNotificationsManager {
    public virtual void Observe() {
      base.observe();
    }

    public virtual void StopObserving() {
      base.stopObserving();
    }

    public void Post(long id) {
      base.post(id);
    }

    protected override void handler(long id) {
      if(OrderBuffer.Instance.GetOrderById(id) is not { } order) return;
      order.UpdateBoxItems(false);
      order.OnPropertyChanged("Boxes");
    }
  }
}
