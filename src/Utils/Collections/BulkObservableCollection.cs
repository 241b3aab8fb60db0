/*
 * Observable collection that turns multi-item edits into one CollectionChanged notification,
 * delivers each handler's notification on that handler's dispatcher thread, and relays changes of
 * individual items. Bulk methods run their edits inside IsolateUpdating, which raises
 * _updatingLevel so the per-item notifications of the base class reach only the subscription
 * bookkeeping; EndUpdate lowers the level and raises one summarizing event. The bookkeeping
 * attaches PropertyChanged and SourceChanged handlers to added items and detaches them from
 * removed ones, and those handlers surface as ItemPropertyChanged, debounced by property name when
 * several items are present, and ItemSourceChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using ReadyShipper.Diagnostic.ErrorHandling;
using ReadyShipper.Utils.Subjects;
using Sentry;

namespace ReadyShipper.Utils.Collections
{
    public class BulkObservableCollection<T> : ObservableCollection<T>, ISmartList
    {
        #region IsDebounceSupportEnabled Property

        private bool _isDebounceSupportEnabled = true;

        public bool IsDebounceSupportEnabled
        {
            get => this._isDebounceSupportEnabled;
            // Raises PropertyChanged only when the value actually changes.
            set
            {
                if (this._isDebounceSupportEnabled == value)
                    return;
                this._isDebounceSupportEnabled = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IsDebounceSupportEnabled)));
            }
        }
        #endregion

        #region public overrides events

        /// <summary>
        /// Handlers attach to this overriding event, whose invocation list the OnCollectionChanged
        /// override walks one handler at a time.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        public event ItemPropertyChangedEventHandler<T> ItemPropertyChanged;

        public event ItemSourceChangedEventHandler<T> ItemSourceChanged;

        #endregion

        #region private/protected

        /// <summary>
        /// Nesting depth of isolated updates. ResetTo(values) nests RemoveAll and AddRange inside
        /// its own update, so their EndUpdate calls see the depth still at 1 and notify only the
        /// bookkeeping; the outer call then raises one Reset.
        /// </summary>
        private int _updatingLevel = 0;
        private readonly DebounceSubjectsCollection<string> _subjects = new DebounceSubjectsCollection<string>();

        public BulkObservableCollection() : base()
        {
            // Each debounced property name that fires is forwarded as one ItemPropertyChanged.
            this._subjects.Performed += propertyName =>
            {
                this.ItemPropertyChanged?.Invoke(this, propertyName);
            };
        }

        /// <summary>
        /// Every change notification passes through here, even inside bulk updates, so
        /// subscriptions stay right although a summarizing Reset carries no items.
        /// </summary>
        private void BulkObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.OfType<T>())
                {
                    if (item is INotifyPropertyChanged)
                    {
                        ((INotifyPropertyChanged)item).PropertyChanged -= Item_PropertyChanged;
                    }
                    if (item is INativeWrapper)
                    {
                        ((INativeWrapper)item).SourceChanged -= Item_SourceChanged;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.OfType<T>())
                {
                    if (item is INotifyPropertyChanged)
                    {
                        ((INotifyPropertyChanged)item).PropertyChanged -= Item_PropertyChanged;
                        ((INotifyPropertyChanged)item).PropertyChanged += Item_PropertyChanged;
                    }
                    if (item is INativeWrapper)
                    {
                        ((INativeWrapper)item).SourceChanged -= Item_SourceChanged;
                        ((INativeWrapper)item).SourceChanged += Item_SourceChanged;
                    }
                }
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A lone item or disabled debouncing raises the event at once; otherwise notifications
            // with the same property name are gathered by the debounce subjects.
            if (!this.IsDebounceSupportEnabled || this.Count == 1)
            {
                this.ItemPropertyChanged?.Invoke(this, e.PropertyName);
            }
            else
            {
                this._subjects.SchedulePerforming(e.PropertyName);
            }
        }

        private void Item_SourceChanged(object sender, object oldSource, object newSource)
        {
            this.ItemSourceChanged?.Invoke(this, (T)sender, oldSource, newSource);
        }

        #endregion

        #region public

        /// <summary>
        /// Runs method with the depth raised. On an exception the depth is restored and the
        /// exception rethrown with no notification; otherwise EndUpdate reports the given items
        /// under action. A null method still raises the notification.
        /// </summary>
        public void IsolateUpdating(Action<BulkObservableCollection<T>> method, NotifyCollectionChangedAction action,
            IEnumerable<T> oldItems = null, IEnumerable<T> newItems = null)
        {
            this.BeginUpdate();
            try
            {
                method?.Invoke(this);
            }
            catch
            {
                this._updatingLevel--;
                throw;
            }
            this.EndUpdate(action, oldItems, newItems);
        }

        public void AddRange(IEnumerable<T> collection)
        {
            // Materialized once so the items added and the items reported are the same, even for a
            // lazy or one-pass sequence.
            var items = collection.ToList();
            this.IsolateUpdating(list =>
            {
                foreach (var i in items) list.Add(i);
            }, NotifyCollectionChangedAction.Add, newItems: items);
        }

        public void AddUnique(T value)
        {
            this.AddUniqueRange(new List<T> { value });
        }

        public void AddUniqueRange(IEnumerable<T> collection)
        {
            // Drops items already present and repeats within the input: with [a] held, adding [a,
            // b, b] adds only [b].
            this.AddRange(collection.Where(item => !this.Contains(item)).Distinct().ToList());
        }

        public void RemoveRange(IEnumerable<T> collection)
        {
            this.IsolateUpdating(list =>
            {
                foreach (var i in collection) list.Remove(i);
            }, NotifyCollectionChangedAction.Remove, collection);
        }

        public void ReplaceRange(IEnumerable<T> oldItems, IEnumerable<T> newItems)
        {
            // Materialized for the same reason as in AddRange.
            newItems = newItems.ToList();
            this.IsolateUpdating(list =>
            {
                foreach (var i in oldItems) list.Remove(i);
                foreach (var i in newItems) list.Add(i);
            }, NotifyCollectionChangedAction.Replace, oldItems, newItems);
        }

        public void ReplaceUnique(T oldValue, T newValue)
        {
            this.ReplaceUniqueRange(new List<T> { oldValue }, new List<T> { newValue });
        }

        public void ReplaceUniqueRange(IEnumerable<T> oldItems, IEnumerable<T> newItems)
        {
            // Only new items are filtered; one that replaces itself is kept. Old items are removed
            // regardless.
            this.ReplaceRange(oldItems, newItems.Where(item => !this.Contains(item) || oldItems.Contains(item)).Distinct().ToList());
        }

        public void ReduceLength(int count)
        {
            // Keeps the first count items by removing from the end; with 10 items and count 4,
            // indexes 9 to 4 go and one Reset is raised. The 1 <= i bound stops at an empty list
            // when count is negative.
            if (this.Count <= count)
                return;
            this.IsolateUpdating(list =>
            {
                var i = list.Count;
                while (count < i && 1 <= i)
                    list.Remove(this[--i]);
            }, NotifyCollectionChangedAction.Reset);
        }

        public void RemoveAll(bool atOnce = true)
        {
            if (atOnce)
            {
                // A snapshot is removed, since removing while enumerating this collection itself
                // would fail.
                this.RemoveRange(this.ToList());
            }
            else
            {
                // Removes one at a time from the front; outside an isolated update each raises its
                // own Remove notification.
                while (this.Any())
                    this.RemoveAt(0);
            }
        }

        public void ResetTo(T value)
        {
            this.IsolateUpdating(list =>
            {
                list.RemoveAll();
                list.Add(value);
            }, NotifyCollectionChangedAction.Reset);
        }

        public void ResetTo(IEnumerable<T> values)
        {
            this.IsolateUpdating(list =>
            {
                this.RemoveAll();
                this.AddRange(values);
            }, NotifyCollectionChangedAction.Reset);
        }

        public void ResetToIfNeeded(IEnumerable<T> values)
        {
            var newValues = values.ToList();
            // Compares contents as sets, ignoring order and repeats: [a, b] against [b, a], or [a,
            // a, b] against [a, b], triggers no reset.
            if (newValues.Except(this).Any() || this.Except(newValues).Any())
            {
                this.IsolateUpdating(list =>
                {
                    this.RemoveAll();
                    this.AddRange(newValues);
                }, NotifyCollectionChangedAction.Reset);
            }
        }

        #endregion

        #region protected virtuals

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Inside an update, or with no subscribers, only the bookkeeping runs.
            if (this._updatingLevel != 0 || CollectionChanged == null)
            {
                this.BulkObservableCollection_CollectionChanged(this, e);
                return;
            }

            var list = this.CollectionChanged.GetInvocationList();
            foreach (var del in list)
            {
                NotifyCollectionChangedEventHandler h = (NotifyCollectionChangedEventHandler)del;
                // A handler whose target is not a DispatcherObject, including a static one, runs
                // on the calling thread.
                var d = h.Target as DispatcherObject;
                var dispatcher = d?.Dispatcher;
                if (dispatcher != null && !dispatcher.CheckAccess())
                {
                    // Handlers owned by another thread's dispatcher are posted at DataBind
                    // priority and run later, when the collection may have changed again; a
                    // failure there is logged with the collection's state and the event's counts
                    // and indexes before being rethrown on that thread.
                    dispatcher.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            h(this, e);
                        }
                        catch (Exception ex)
                        {
                            ErrorTracking.AddDevMessage(new StringBuilder()
                            .AppendLine($"Bulk synchronization bug:")
                            .AppendLine($"Type: {this.ToString()}")
                            .AppendLine($"Count: {this.Count}")
                            .AppendLine($"Action: {e.Action.ToString()}")
                            .AppendLine($"NewItems.Count: {e.NewItems?.Count.ToString() ?? "null"}")
                            .AppendLine($"NewStartingIndex: {e.NewStartingIndex}")
                            .AppendLine($"OldItems.Count: {e.OldItems?.Count.ToString() ?? "null"}")
                            .AppendLine($"OldStartingIndex: {e.OldStartingIndex}")
                            .ToString(), BreadcrumbLevel.Debug);
                            throw ex;
                        }
                    }), DispatcherPriority.DataBind);
                    continue;
                }

                h(this, e);
            }
            // Bookkeeping runs after all direct handlers have been called or posted.
            this.BulkObservableCollection_CollectionChanged(this, e);
        }

        protected virtual void BeginUpdate()
        {
            this._updatingLevel++;
        }

        protected virtual void EndUpdate(NotifyCollectionChangedAction action, IEnumerable<T> oldItems, IEnumerable<T> newItems)
        {
            // Lowering first lets the outermost EndUpdate reach the handlers.
            this._updatingLevel--;
            var _oldItems = oldItems?.ToList();
            var _newItems = newItems?.ToList();

            // Add and Remove are raised only with a nonempty list. Replace with one empty side
            // falls back: ReplaceRange([], [x]) raises Add with [x]. Any other action, Reset for
            // ReduceLength and the ResetTo methods, is raised without items.
            if (action == NotifyCollectionChangedAction.Add)
            {
                if (_newItems != null && _newItems.Any())
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, _newItems));
            }
            else if (action == NotifyCollectionChangedAction.Remove)
            {
                if (_oldItems != null && _oldItems.Any())
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, _oldItems));
            }
            else if (action == NotifyCollectionChangedAction.Replace)
            {
                if (_newItems != null && _newItems.Any() && _oldItems != null && _oldItems.Any())
                {
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, _newItems, _oldItems));
                }
                else if (_newItems != null && _newItems.Any())
                {
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _newItems));
                }
                else if (_oldItems != null && _oldItems.Any())
                {
                    this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, _oldItems));
                }
            }
            else
            {
                this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
            }
        }

        #endregion

        #region ISmartList

        /// <summary>
        /// Non-generic entry points cast each element to T as the generic overloads enumerate it.
        /// </summary>
        void ISmartList.AddRange(IList list) => this.AddRange(list.Cast<T>());
        void ISmartList.AddUniqueRange(IList list) => this.AddUniqueRange(list.Cast<T>());
        void ISmartList.RemoveRange(IList list) => this.RemoveRange(list.Cast<T>());
        void ISmartList.ReplaceRange(IList oldItems, IList newItems) => this.ReplaceRange(oldItems.Cast<T>(), newItems.Cast<T>());
        void ISmartList.ReplaceUniqueRange(IList oldItems, IList newItems) => this.ReplaceUniqueRange(oldItems.Cast<T>(), newItems.Cast<T>());
        #endregion
    }
}
