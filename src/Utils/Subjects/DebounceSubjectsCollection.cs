/*
 * Keeps one debounced trigger per value, so repeated SchedulePerforming calls for the same value
 * merge into a single Performed call after 100 ms of quiet. Performed is raised through the
 * synchronization context that was current when the collection was constructed.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using ReadyShipper.Utils.UI;
using ReadyShipper.Utils.UI.MultiSelectorBehaviors;

namespace ReadyShipper.Utils.Subjects
{
    public class DebounceSubjectsCollection<T>
    {
        readonly SynchronizationContext _uiContext;
        public Action<T> Performed;

        private readonly ConcurrentDictionary<int, DebounceSubject<T>> _subjects = new ConcurrentDictionary<int, DebounceSubject<T>>();

        private readonly object _subjectsLocker = new object();

        public DebounceSubjectsCollection()
        {
            _uiContext = SynchronizationContext.Current;
        }

        ~DebounceSubjectsCollection()
        {
            foreach (var s in _subjects)
            {
                s.Value.Dispose();
            }
        }



        public void SchedulePerforming(T value)
        {
            // Values are keyed by GetHashCode, and null uses -1. Each subject keeps the value it
            // was first created with.
            var key = value != null ? value.GetHashCode() : -1;

            if (!_subjects.TryGetValue(key, out var subject))
            {
                // The key is checked again under the lock, so two threads cannot each create and
                // subscribe a subject for the same key.
                lock (_subjectsLocker)
                {
                    if (!_subjects.TryGetValue(key, out subject))
                    {
                        subject = new DebounceSubject<T>(value);
                        subject.Subscribe(v => _uiContext.SendIfContextExists((x => { Performed?.Invoke(v); })));
                        _subjects.TryAdd(key, subject);
                    }
                }
            }

            subject.SchedulePerforming();
        }
    }
}
