/*
 * Forwards packaging field changes to the buffered packaging and raises PackagingNameChanged when
 * one of the changed paths is the name. handler converts the Java key-path list, skips ids not
 * found in PackagingBuffer, and calls CordagePropertyChanged for every path before the event
 * fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Model.Buffers;
using CordagePackagingChangedNotificationsManager = com.nortetor.cordage.packagings.PackagingChangedNotificationsManager;

namespace ReadyShipper.Cordage.Notifications {
  public class PackagingChangedNotificationsManager : CordagePackagingChangedNotificationsManager {
    public event EventHandler PackagingNameChanged;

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
      List<string>       items      = keyPaths.ToNativeList<string>();
      if(PackagingBuffer.Instance.GetPackagingById(id) is not { } packaging) return;
      items.ForEach(packaging.CordagePropertyChanged);
      // "Name".ToLower() is "name", and List.Contains matches exact strings, so only the lowercase
      // path "name" raises the event.
      if(items.Contains("Name".ToLower())) PackagingNameChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
