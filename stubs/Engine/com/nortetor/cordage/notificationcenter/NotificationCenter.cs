// Stand-in for the shipping engine (com.nortetor.*): delivers posted notifications to the observers added for their name.
using System.Collections.Generic;
using System.Linq;

namespace com.nortetor.cordage.notificationcenter
{
    public class NotificationCenter
    {
        private static readonly NotificationCenter instance = new NotificationCenter();

        private readonly List<Observer> _observers = new List<Observer>();

        public static NotificationCenter defaultCenter() => instance;

        /// <summary>
        /// From now on, notifications named name (any name when null) call observer.method(Notification).
        /// The stand-in posts without a sender, so sender does not narrow the delivery.
        /// </summary>
        public void addObserver(object observer, string method, string name, object sender)
        {
            lock (_observers)
            {
                _observers.Add(new Observer(observer, method, name));
            }
        }

        public void postNotification(string name, object obj)
        {
            List<Observer> observers;
            lock (_observers)
            {
                observers = _observers.Where(o => o.Name == null || o.Name == name).ToList();
            }

            var notification = new Notification(obj);
            foreach (var observer in observers)
            {
                observer.Target.GetType().GetMethod(observer.Method, new[] { typeof(Notification) })
                    ?.Invoke(observer.Target, new object[] { notification });
            }
        }

        private sealed class Observer
        {
            public readonly object Target;
            public readonly string Method;
            public readonly string Name;

            public Observer(object target, string method, string name)
            {
                Target = target;
                Method = method;
                Name = name;
            }
        }
    }
}
