using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace ReadyShipper.Utils.Subjects
{
    /// <summary>
    /// Collects values into batches that close after a quiet period. Each batch is handled on a
    /// thread-pool task, and only one batch runs at a time.
    /// </summary>
    public class DebounceMultiplySubject<T> : IDisposable
    {
        public Subject<T> Subject { get; } = new Subject<T>();
        public IDisposable Subscriber { get; private set; }
        public bool IsPerforming { get; set; }

        public object Locker { get; } = new object();

        protected Action<List<T>> SubscriberEventHandler { get; set; }

        public void Dispose()
        {
            Subscriber?.Dispose();
            Subject.Dispose();
        }

        public virtual void SchedulePerforming(T value)
        {
            Subject.OnNext(value);
        }
        
        protected void SchedulePerforming(List<T> values)
        {
            values.ForEach(v => Subject.OnNext(v));
        }

        /// <summary>
        /// Calling again replaces the earlier subscription and handler. The delay is in
        /// milliseconds.
        /// </summary>
        public void Subscribe(Action<List<T>> eventHandler, int delay = 100)
        {
            Subscriber?.Dispose();

            SubscriberEventHandler = eventHandler;

            Subscriber = Subject.BufferUntilInactive(TimeSpan.FromMilliseconds(delay)).Where(x => x.Any()).Subscribe(x =>
            {
                // The handler runs on the thread pool, not on the caller's thread.
                Task.Factory.StartNew(() => PerformSubscriberEvent(x.ToList()));
            });
        }

        /// <summary>
        /// If a batch is already running, the values are pushed back into the subject. They join a
        /// later batch after another quiet period, rather than running in parallel.
        /// </summary>
        protected void PerformSubscriberEvent(List<T> values)
        {
            if (IsPerforming)
            {
                SchedulePerforming(values);
                return;
            }

            // Checked again under the lock so only one task can set IsPerforming.
            lock (Locker)
            {
                if (IsPerforming)
                {
                    SchedulePerforming(values);
                    return;
                }
                IsPerforming = true;
            }

            try
            {
                SubscriberEventHandler?.Invoke(values);
            }
            finally
            {
                // Cleared even when the handler throws, so later batches still run.
                IsPerforming = false;
            }
        }
    }

    public static class ObservableExtensions
    {
        /// <summary>
        /// Buffers (groups) event notifications until no notification arrives for the specified time interval.
        /// </summary>
        /// <typeparam name="T">Type of item in the notifications stream</typeparam>
        /// <param name="stream">Source notifications stream to buffer</param>
        /// <param name="delay">Buffer inactive time interval</param>
        public static IObservable<IList<T>> BufferUntilInactive<T>(this IObservable<T> stream, TimeSpan delay)
        {
            // Throttle emits only after delay with no new item, and each emission closes the
            // current window. With a 100 ms delay and items at 0, 50 and 120 ms, one list of three
            // is emitted at 220 ms.
            var closes = stream.Throttle(delay);
            return stream
                .Window(() => closes)
                .SelectMany(window => window.ToList());
        }

        /// <summary>
        /// Buffers (groups) event notifications over the specified time interval and skips empty buffers.
        /// </summary>
        /// <typeparam name="T">Type of item in the notifications stream</typeparam>
        /// <param name="stream">Source notifications stream to buffer</param>
        /// <param name="delay">Buffer time interval</param>
        public static IObservable<IList<T>> BufferUntilNotEmpty<T>(this IObservable<T> stream, TimeSpan delay)
        {
            // Buffer emits every interval even when nothing arrived; empty lists are dropped.
            return stream.Buffer(delay).Where(x => x.Any());
        }
    }
}
