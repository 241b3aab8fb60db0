/*
 * Turns the base observer's authorization-required callback into one sign-out per Observe call.
 * Observe clears the flag before observing, handler lets only the first callback through, and a
 * background task then shows a modal dialog on the main window's UI thread and signs out once it
 * closes.
 */
using System.Threading.Tasks;
using com.nortetor.cordage.readycloud.notifications;

namespace ReadyShipper.Cordage.Notifications {
  public class AuthorizationRequiredNotificationsManager : com.nortetor.cordage.readycloud.notifications.AuthorizationRequiredNotificationsManager {
    private          bool  _isAuthorizationRequired;
    private readonly object _locker = new object();

    public virtual void Observe() {
      _isAuthorizationRequired = false;
      base.observe();
    }

    public virtual void StopObserving() {
      base.stopObserving();
    }

    protected override void handler() {
      // The unlocked check skips the lock once the flag is set, and the recheck under the lock
      // lets only one concurrent caller set it and continue.
      if(_isAuthorizationRequired) return;

      lock(_locker) {
        if(_isAuthorizationRequired) return;
        _isAuthorizationRequired = true;
      }

      Task.Factory.StartNew(() => {
        Windows.Main.MainWindow.Instance.InUIthread(w => {
          new Windows.Dialogs.Information.InformationDialog("Session expired or invalid. You have been signed out.", "Information", "Ok", null).ShowDialog();
          w.DoSignOut();
        });
      });
    }
  }
}
