/*
 * Runs a handler with one fixed value once a burst of SchedulePerforming calls has been quiet for
 * the given delay. Each call pushes a dummy byte into the subject. Throttle lets only the last one
 * through after the delay, and the handler then runs on a pool task. If a run is already in
 * progress, the late trigger is pushed back into the subject instead of running in parallel, so
 * the handler tries again after another quiet period.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace ReadyShipper.Utils.Subjects
{
    public class DebounceSubject<T> : IDisposable
    {
        public Subject<byte> Subject { get; } = new Subject<byte>();
        public IDisposable Subscriber { get; private set; }
        public T Value { get; }
        public bool IsPerforming { get; set; }

        public object Locker { get; } = new object();
        
        protected Action<T> SubscriberEventHandler { get; set; }



        public DebounceSubject(T value) => Value = value;



        public void Dispose()
        {
            Subscriber?.Dispose();
            Subject.Dispose();
        }

        public virtual void SchedulePerforming()
        {
            Subject.OnNext(0);
        }

        public void Subscribe(Action<T> eventHandler, int delay = 100)
        {
            // A second Subscribe drops the previous throttle subscription, so only the latest
            // handler and delay apply.
            Subscriber?.Dispose();

            SubscriberEventHandler = eventHandler;

            Subscriber = Subject.Throttle(TimeSpan.FromMilliseconds(delay)).Subscribe(x =>
            {
                Task.Factory.StartNew(PerformSubscriberEvent);
            });
        }

        protected void PerformSubscriberEvent()
        {
            if (IsPerforming)
            {
                SchedulePerforming();
                return;
            }

            lock (Locker)
            {
                if (IsPerforming)
                {
                    SchedulePerforming();
                    return;
                }
                IsPerforming = true;
            }

            try
            {
                SubscriberEventHandler?.Invoke(Value);
            }
            finally
            {
                IsPerforming = false;
            }
        }
    }
}
