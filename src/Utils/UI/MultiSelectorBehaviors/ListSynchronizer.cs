/*
 * Keeps a master list and a target list mirrored in both directions, passing items through a
 * filter and a converter. Collection-changed events from either list arrive through the weak event
 * manager and are written into the other list. While a list is being written its listener is
 * detached, so the write doesn't echo back. When the receiving list is an ISmartList, events are
 * buffered and applied as one combined batch; otherwise each event is applied on its own.
 * StartSynchronizing begins the process and first copies the master into the target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;
using ReadyShipper.Utils.Subjects;

namespace ReadyShipper.Utils.UI.MultiSelectorBehaviors
{
    /// <summary>
    /// Synchronizes two lists using a given filter and a given converter. 
    /// For instance, synchronizing a list of string with a list of integers 
    /// using a filter that filter string that contains a "a" and a converter from string to int.
    /// </summary>
    public class ListSynchronizer : IWeakEventListener
    {
        private delegate void ChangeListAction(IList list);

        /// <summary>
        /// isMasterList is true when the master list is the one being written.
        /// </summary>
        public delegate void ListContentChangedEventHandler(ListSynchronizer sender, bool isMasterList);
        public delegate void ListContentChangingEventHandler(ListSynchronizer sender, bool isMasterList);

        public event ListContentChangingEventHandler ListContentChanging;
        public event ListContentChangedEventHandler ListContentChanged;

        private static readonly ListItemFilter DefaultFilter = new ListItemFilter();
        private static readonly ListItemConverter DefaultConverter = new ListItemConverter();

        private readonly IList _masterList;
        private readonly ListItemFilter _filter;
        private readonly ListItemConverter _converter;
        private readonly IList _targetList;
        /// <summary>
        /// Maps each list to its counterpart, so the list an event comes from selects the list to
        /// write. The initializer throws if master and target are the same list.
        /// </summary>
        private readonly IReadOnlyDictionary<IList, IList> _directions;




        /// <summary>
        /// Optional; when it is null, writes run on whichever thread raised the event or emitted
        /// the batch.
        /// </summary>
        public Dispatcher ControlDispatcher { get; set; }


        /// <summary>
        /// Holds one debounced buffer for each ISmartList side, keyed by the list that receives the
        /// writes.
        /// </summary>
        readonly Dictionary<ISmartList, DebounceMultiplySubject<NotifyCollectionChangedEventArgs>> _subjects = new Dictionary<ISmartList, DebounceMultiplySubject<NotifyCollectionChangedEventArgs>>();


        public ListSynchronizer(IList masterList, IList targetList, ListItemFilter filter, ListItemConverter converter)
        {
            _masterList = masterList;
            _targetList = targetList;
            _filter = filter ?? DefaultFilter;
            _converter = converter ?? DefaultConverter;
            _directions = new Dictionary<IList, IList>
            {
                { _masterList, _targetList },
                { _targetList, _masterList }
            };

            // The master's buffer writes into the master, so its direction flag is true; the
            // target's flag is false.
            if (_masterList is ISmartList)
                _subjects.Add((ISmartList)_masterList, GenerateSubjectToRefreshSmartList((ISmartList)_masterList, true));
            if (_targetList is ISmartList)
                _subjects.Add((ISmartList)_targetList, GenerateSubjectToRefreshSmartList((ISmartList)_targetList, false));
        }

        /// <summary>
        /// A batch is handed over after 100 ms with no new event. The handler is moved onto
        /// ControlDispatcher when one is set.
        /// </summary>
        private DebounceMultiplySubject<NotifyCollectionChangedEventArgs> GenerateSubjectToRefreshSmartList(ISmartList list, bool reverseDirection)
        {
            DebounceMultiplySubject<NotifyCollectionChangedEventArgs> eventSubject = new DebounceMultiplySubject<NotifyCollectionChangedEventArgs>();
            eventSubject.Subscribe(
                buffer => { SubjectEventHandler(list, buffer, reverseDirection); }
                , 100);

            return eventSubject;
        }

        /// <summary>
        /// Runs on a pool task started by the debounce subject. When needed it moves onto
        /// ControlDispatcher synchronously, then applies the batch with the list's listener
        /// detached. The listener is attached again even if the batch throws.
        /// </summary>
        private void SubjectEventHandler(ISmartList list, IList<NotifyCollectionChangedEventArgs> buffer, bool reverseDirection)
        {
            if (ControlDispatcher != null && !ControlDispatcher.CheckAccess())
            {
                ControlDispatcher.Invoke((System.Action) (() => SubjectEventHandler(list, buffer, reverseDirection)));
                return;
            }

            StopListeningForChangeEvents(list);

            try
            {
                PerformBulkActionOnList(list, buffer, reverseDirection);
                return;
            }
            finally
            {
                ListenForChangeEvents(list);
            }       
        }
        
        
        
        /// <summary>
        /// Listeners are attached before the initial copy, and SetListValuesFromSource detaches the
        /// target's listener during the copy, so the copy causes no echo.
        /// </summary>
        public void StartSynchronizing()
        {
            ListenForChangeEvents(_masterList);
            ListenForChangeEvents(_targetList);

            SetListValuesFromSource(_masterList);
        }

        public void StopSynchronizing()
        {
            StopListeningForChangeEvents(_masterList);
            StopListeningForChangeEvents(_targetList);
        }

       

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            HandleCollectionChanged(sender as IList, e as NotifyCollectionChangedEventArgs);
            return true;
        }

        protected virtual void ListenForChangeEvents(IList list)
        {
            if (list is INotifyCollectionChanged)
            {
                CollectionChangedEventManager.AddListener(list as INotifyCollectionChanged, this);
            }
        }

        protected virtual void StopListeningForChangeEvents(IList list)
        {
            if (list is INotifyCollectionChanged)
            {
                CollectionChangedEventManager.RemoveListener(list as INotifyCollectionChanged, this);
            }
        }



        /// <summary>
        /// sender must be one of the two lists, otherwise the dictionary lookup throws.
        /// </summary>
        private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var sourceList = sender as IList;
            var directionList = _directions[sourceList];

            // When the counterpart is a smart list, the event is queued in its buffer, and
            // SubjectEventHandler applies the batch later.
            if (directionList is ISmartList sList)
            {
                _subjects[sList].SchedulePerforming(e);
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The last argument is true when the write goes into the master list.
                    PerformAction(_directions[sourceList], list => AddItems(list, e, _directions[sourceList] == _masterList));
                    return;

                case NotifyCollectionChangedAction.Move:
                    PerformAction(_directions[sourceList], list => MoveItems(list, e, _directions[sourceList] == _masterList));
                    return;

                case NotifyCollectionChangedAction.Remove:
                    PerformAction(_directions[sourceList], list => RemoveItems(list, e, _directions[sourceList] == _masterList));
                    return;

                case NotifyCollectionChangedAction.Replace:
                    // Implemented as a remove followed by an add.
                    PerformAction(_directions[sourceList], list => ReplaceItems(list, e, _directions[sourceList] == _masterList));
                    return;

                // Reset rebuilds the counterpart from the sender's whole content, on the current
                // thread rather than through PerformAction.
                case NotifyCollectionChangedAction.Reset:
                    SetListValuesFromSource(sourceList);
                    return;
            }
        }

        /// <summary>
        /// Items are appended with IList.Add, so their positions in the source are not kept.
        /// </summary>
        private void AddItems(IList list, NotifyCollectionChangedEventArgs e, bool reverseDirection)
        {
            ListContentChanging?.Invoke(this, reverseDirection);

            try
            {
                foreach (object item in e.NewItems)
                {
                    // Only copy the item between the two lists if the filter says so.
                    if (_filter.Filter(item, reverseDirection))
                        list.Add(_converter.Convert(item, reverseDirection));
                }
            }
            finally
            {
                ListContentChanged?.Invoke(this, reverseDirection);
            }
        }

        /// <summary>
        /// A move is mirrored by removing the items and appending them again, so the moved items
        /// end up at the end of the counterpart. The changing and changed events fire once here and
        /// again inside each inner call.
        /// </summary>
        private void MoveItems(IList list, NotifyCollectionChangedEventArgs e, bool reverseDirection)
        {
            ListContentChanging?.Invoke(this, reverseDirection);

            try
            {
                RemoveItems(list, e, reverseDirection);
                AddItems(list, e, reverseDirection);
            }
            finally
            {
                ListContentChanged?.Invoke(this, reverseDirection);
            }
        }

        /// <summary>
        /// list.Remove finds the converted item by equality, so the converter must return an equal
        /// object for the same input every time.
        /// </summary>
        private void RemoveItems(IList list, NotifyCollectionChangedEventArgs e, bool reverseDirection)
        {
            ListContentChanging?.Invoke(this, reverseDirection);

            try
            {
                foreach (object item in e.OldItems)
                {
                    // Note: we need to use the same converter as when the items were added.
                    list.Remove(_converter.Convert(item, reverseDirection));
                }
            }
            finally
            {
                ListContentChanged?.Invoke(this, reverseDirection);
            }
        }

        private void ReplaceItems(IList list, NotifyCollectionChangedEventArgs e, bool reverseDirection)
        {
            ListContentChanging?.Invoke(this, reverseDirection);

            try
            {
                RemoveItems(list, e, reverseDirection);
                AddItems(list, e, reverseDirection);
            }
            finally
            {
                ListContentChanged?.Invoke(this, reverseDirection);
            }
        }

        private void UpdateListsFromSource(IList sourceList)
        {
            SetListValuesFromSource(sourceList);
        }




        /// <summary>
        /// Detaches the listener on the written list around the action, so the change isn't
        /// mirrored back. Runs inline when there is no dispatcher or the call is already on its
        /// thread. Otherwise it is queued with BeginInvoke, and the caller returns before the write
        /// happens.
        /// </summary>
        private void PerformAction(IList list, ChangeListAction action)
        {
            System.Action perform = () =>
            {
                StopListeningForChangeEvents(list);
                action?.Invoke(list);
                ListenForChangeEvents(list);
            };
            var uiContext = ControlDispatcher?.CheckAccess();

            if (uiContext == null || (bool)uiContext)
            {
                perform();
            }
            else
            {
                ControlDispatcher.BeginInvoke(perform);
            }
        }
        
        /// <summary>
        /// Folds a buffer of events into one net set of additions and one of removals, so an add
        /// and a remove of the same item cancel out. Example: for Add A then Remove A, A first
        /// enters newItems; the remove finds it there, skips oldItems and deletes A from newItems,
        /// which leaves nothing to do. Remove B then Add B cancels in the same way. The sets use
        /// item equality, so duplicates within one batch collapse.
        /// </summary>
        private void PerformBulkActionOnList(ISmartList list, IList<NotifyCollectionChangedEventArgs> argsSet, bool reverseDirection)
        {
            var newItems = new HashSet<object>();
            var oldItems = new HashSet<object>();

            var resetContent = false;
            
            foreach (var e in argsSet)
            {
                // Reset drops everything buffered before it and empties the list. The list is then
                // refilled from the current content of its source.
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    newItems.Clear();
                    oldItems.Clear();
                    // Events that come after a Reset in the same batch are still applied on top of
                    // this content.
                    foreach (var item in _directions[(IList)list])
                    {
                        if (_filter.Filter(item, reverseDirection))
                            newItems.Add(item);
                    }
                    resetContent = true;
                    continue;
                }

                // Add events have no OldItems and Remove events have no NewItems, so a missing
                // list is treated as empty.
                var currentNewItems = e.NewItems ?? new List<object>();
                var currentOldItems = e.OldItems ?? new List<object>();
                
                foreach (var item in currentNewItems)
                {
                    // Removal from oldItems runs whatever the filter says, so this event cancels
                    // any pending removal of the same item.
                    if (_filter.Filter(item, reverseDirection) && !oldItems.Contains(item))
                        newItems.Add(item);

                    oldItems.Remove(item);
                }

                // A Replace event is handled as its new items first and its old items second.
                // Replacing A with B gives newItems {B} and oldItems {A}.
                foreach (var item in currentOldItems)
                {
                    if (_filter.Filter(item, reverseDirection) && !newItems.Contains(item))
                        oldItems.Add(item);

                    newItems.Remove(item);
                }
            }
            
            var commonItems = oldItems.Intersect(newItems).ToList();
            if (commonItems.Any())
            {
                oldItems.RemoveWhere(p => commonItems.Contains(p));
                newItems.RemoveWhere(p => commonItems.Contains(p));
            }

            // Each net item is converted once, after all cancelling, with the same direction flag
            // the filter used.
            var oldItemsConverted = oldItems.Select(item => _converter.Convert(item, reverseDirection)).ToList();
            var newItemsConverted = newItems.Select(item => _converter.Convert(item, reverseDirection)).ToList();
            
            // After a Reset the list is emptied first, and then newItems, which hold the source's
            // filtered content, are added.
            if (resetContent) 
                list.RemoveAll();

            // When both sets are non-empty, the change goes through one ReplaceUniqueRange call
            // instead of a separate remove and add.
            if (oldItemsConverted.Any() && newItemsConverted.Any()) 
                list.ReplaceUniqueRange(oldItemsConverted, newItemsConverted);
            else if (oldItemsConverted.Any())
                list.RemoveRange(oldItemsConverted);
            else if (newItemsConverted.Any())
                list.AddUniqueRange(newItemsConverted);
        }



        /// <summary>
        /// Clears the counterpart of sourceList and refills it with the filtered, converted content
        /// of sourceList. The counterpart's listener is detached during the rebuild, so it isn't
        /// mirrored back. An empty source leaves the counterpart empty.
        /// </summary>
        private void SetListValuesFromSource(IList sourceList)
        {
            StopListeningForChangeEvents(_directions[sourceList]);

            ListContentChanging?.Invoke(this, _directions[sourceList] == _masterList);
            try
            {
                _directions[sourceList].Clear();
                foreach (object item in sourceList)
                {
                    // Only copy the item between the two lists if the filter says so.
                    if (_filter.Filter(item, _directions[sourceList] == _masterList))
                        _directions[sourceList].Add(_converter.Convert(item, _directions[sourceList] == _masterList));
                }
            }
            finally
            {
                ListContentChanged?.Invoke(this, _directions[sourceList] == _masterList);

                ListenForChangeEvents(_directions[sourceList]);
            }
        }
    }
}
