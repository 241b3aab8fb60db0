/*
 * Pairs a value with a subject of updater actions whose notifications are grouped into batches and
 * raised as NotificationsReceived together with the value. CreateSubjectHandler builds the single
 * subscription, which either waits for a quiet interval or emits non-empty buffers at a fixed
 * interval. It does nothing while a subscription exists, so RemoveSubscription must be called
 * first to change the mode.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Subjects;
using ReadyShipper.Utils.Subjects;

namespace ReadyShipper.Utils.Updater
{
    using Enumerators;

    public class SubjectPair<T> : IDisposable
    {
        private readonly object _disposeLocker = new object();

        public bool IsDied { get; private set; }

        public Subject<UpdaterAction> Subject { get; }

        public IDisposable Subscription { get; private set; }

        public T Value { get; }

        public Subject<Unit> SuspensionCloser { get; }



        public SubjectPair(T value)
        {
            Subject = new Subject<UpdaterAction>();
            SuspensionCloser = new Subject<Unit>();
            Value = value;
        }

        public void Dispose()
        {
            // Dispose runs only once: IsDied is checked again under the lock, and later calls
            // return immediately.
            if (IsDied) return;
            
            lock (_disposeLocker)
            {
                if (IsDied) return;

                Subject?.Dispose();
                Subscription?.Dispose();
                SuspensionCloser?.Dispose();
                IsDied = true;
            }
        }

        public delegate void NotificationsReceivedEventHandler(SubjectPair<T> sender, T value, IList<UpdaterAction> buffer);
        public event NotificationsReceivedEventHandler NotificationsReceived;

        public void CreateSubjectHandler(bool bufferUntilInactive, TimeSpan interval)
        {
            if (Subscription != null) return;

            var buffer = bufferUntilInactive
                ? Subject.BufferUntilInactive(interval)
                : Subject.BufferUntilNotEmpty(interval);

            Subscription = buffer.Subscribe(x => NotificationsReceived?.Invoke(this, Value, x));
        }

        public void RemoveSubscription()
        {
            // Only the buffering subscription is dropped. The subject stays usable, but actions
            // pushed into it reach no one until CreateSubjectHandler runs again.
            Subscription?.Dispose();
            Subscription = null;
        }
    }
}
