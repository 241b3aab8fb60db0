/*
 * Forwards order field changes to the buffered order. handler turns the Java key-path list into
 * strings, removes "customField." and calls the order's CordagePropertyChanged once per path, so
 * "customField.notes" arrives as "notes". Ids not found in OrderBuffer are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Model.Buffers;
using CordageOrderChangedNotificationsManager = com.nortetor.cordage.orders.notification.OrderChangedNotificationsManager;

namespace ReadyShipper.Cordage.Notifications {
  public class OrderChangedNotificationsManager : CordageOrderChangedNotificationsManager {
    public void Reset() {
      base.reset();
    }

    public virtual void Observe() {
      base.observe();
    }

    public virtual void StopObserving() {
      base.stopObserving();
    }

    protected override void handler(long id, java.util.List keyPaths) {
      List<string> items = keyPaths.ToNativeList<string>()
                                   .Select(x => x.Replace("customField.", string.Empty)).ToList();
      if(OrderBuffer.Instance.GetOrderById(id) is not { } order) return;
      items.ForEach(order.CordagePropertyChanged);
    }
  }
}
