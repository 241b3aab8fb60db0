/*
 * Runs a caller-supplied action over the rows of an order folder with bounded concurrency,
 * configured through chained setters before Run is awaited. Subclasses decide how a row is loaded,
 * when it is valid and what result value the action receives. Run raises Started, which pauses the
 * synchronizer and subscribes to folder size changes. It then picks the row indexes, optionally
 * loads their pages up front, and starts one pool task per row, gated by a semaphore. Finally it
 * raises Completed, which unsubscribes and restarts the synchronizer. Results are deduplicated,
 * and an optional limit shrinks concurrency as it nears.
 */
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Folders;
using ReadyShipper.Model.Folders.Events;
using ReadyShipper.DorsaLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Builders
{
    /// <summary>
    /// T is what Load returns per row; ResultT is what the actions receive and what duplicates are
    /// detected by, using its equality.
    /// </summary>
    public abstract class ForEachBuilder<T, ResultT>
    {
        public delegate void ActionPerformedEventHandler(int index, int? uiIndex, T target);
        public delegate void ActionPerformingEventHandler(int index, int? uiIndex, T target);

        /// <summary>
        /// When set, only these UI rows are processed, mapped to content indexes, and the skip id
        /// is then ignored.
        /// </summary>
        private List<int> _uiIndexes;
        private ForEachActionAsync<ResultT> _actionAsync;
        private ForEachFailedAction<ResultT> _failedAction;
        private Action<int> _folderSizeChangedAction;
        private CancellationTokenSource _cancelSource;

        private bool _lazyPagesLoading = true;
        /// <summary>
        /// Maximum concurrent row tasks, 1 to 5; Run lowers it further to the limit when that is
        /// smaller.
        /// </summary>
        private byte _throttleSize = 5;

        /// <summary>
        /// Maximum number of valid rows to act on; null means no limit.
        /// </summary>
        private int? _limit;
        /// <summary>
        /// Id of a row that, together with every row before it, is locked and skipped when no UI
        /// indexes are given.
        /// </summary>
        private long? _skipIdAndBeforeIt;

        protected OrdersTableController Controller { get; private set; }
        protected SynchronizationController SyncController { get; private set; }
        protected CompactOrderFolder Folder { get; private set; }

        public event Action Started;
        public event Action Completed;
        public event Action RequiredPagesLoading;
        public event Action RequiredPagesLoaded;
        public event ActionPerformingEventHandler ActionPerforming;
        public event ActionPerformedEventHandler ActionPerformed;

        protected abstract Task<T> Load(int index, CancellationTokenSource cancelSource);
        protected abstract bool IsValid(int index, T value);
        protected abstract ResultT ToResult(T value);

        public ForEachBuilder(OrdersTableController controller, SynchronizationController syncController, CompactOrderFolder folder)
        {
            Controller = controller;
            SyncController = syncController;
            Folder = folder;

            // These handlers are added before any caller subscription, so the synchronizer is
            // paused and the size hook is in place before other Started handlers run.
            Started += ForEachBuilder_Started;
            Completed += ForEachBuilder_Completed;
        }

        private void ForEachBuilder_Completed()
        {
            UnsubscribeEvents();
            SyncController?.StartSynchronizer();
        }

        private void ForEachBuilder_Started()
        {
            SyncController?.StopSynchronizer();
            SubscribeRequiredEvents();
        }

        private void UnsubscribeEvents()
        {
            Folder.ItemsCountChanged -= Folder_ItemsCountChanged;
        }

        private void SubscribeRequiredEvents()
        {
            // Removing first keeps a second Run from attaching the handler twice.
            Folder.ItemsCountChanged -= Folder_ItemsCountChanged;
            Folder.ItemsCountChanged += Folder_ItemsCountChanged;
        }

        private void Folder_ItemsCountChanged(CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter> sender, FolderItemsCountChangedEventArgs args)
        {
            _folderSizeChangedAction?.Invoke(args.ItemsCount);
        }

        public ForEachBuilder<T, ResultT> SetActionAsync(ForEachActionAsync<ResultT> actionAsync)
        {
            _actionAsync = actionAsync;
            return this;
        }

        /// <summary>
        /// Wraps a synchronous action as an already-completed task so Run has a single code path; a
        /// null action becomes a no-op.
        /// </summary>
        public ForEachBuilder<T, ResultT> SetAction(ForEachAction<ResultT> action)
        {
            return SetActionAsync((index, result, cancelSource) =>
            {
                action?.Invoke(index, result, cancelSource);
                return Task.CompletedTask;
            });
        }

        public ForEachBuilder<T, ResultT> SetFailedAction(ForEachFailedAction<ResultT> failedAction)
        {
            _failedAction = failedAction;
            return this;
        }

        public ForEachBuilder<T, ResultT> SetFolderSizeChangedAction(Action<int> folderSizeChangedAction)
        {
            _folderSizeChangedAction = folderSizeChangedAction;
            return this;
        }

        public ForEachBuilder<T, ResultT> SetCancellationTokenSource(CancellationTokenSource cancelSource)
        {
            _cancelSource = cancelSource;
            return this;
        }

        public ForEachBuilder<T, ResultT> DisableLazyPagesLoading()
        {
            _lazyPagesLoading = false;
            return this;
        }

        public ForEachBuilder<T, ResultT> Throttle(byte throttleSize)
        {
            // Values outside 1 to 5 throw; the default is 5.
            if (throttleSize < 1 || throttleSize > 5)
                throw new ArgumentOutOfRangeException("ThrottleSize should be between 1 and 5.");

            _throttleSize = throttleSize;
            return this;
        }

        public ForEachBuilder<T, ResultT> SetLimit(int? limit)
        {
            // Zero, negatives and null all mean no limit, for example SetLimit(0) clears it.
            _limit = limit >= 1 ? limit : null;
            return this;
        }

        public ForEachBuilder<T, ResultT> SetSkipIdAndBeforeIt(long? skipIdAndBeforeIt)
        {
            _skipIdAndBeforeIt = skipIdAndBeforeIt;
            return this;
        }

        public ForEachBuilder<T, ResultT> UseUiIndexes(List<int> uiIndexes)
        {
            _uiIndexes = uiIndexes;
            return this;
        }

        public async Task Run()
        {
            Started?.Invoke();
            // A token source set earlier is kept so the caller can cancel; otherwise Run owns a
            // new one.
            _cancelSource = _cancelSource ?? new CancellationTokenSource();

            // For example, throttle 5 with limit 3 gives 3 slots; with no limit, byte.MaxValue
            // leaves the throttle size unchanged.
            var actualThrottleSize = Math.Min(_throttleSize, _limit ?? byte.MaxValue);
            var throttler = new SemaphoreSlim(actualThrottleSize);

            object limitLocker = new object();
            object uniqueLocker = new object();

            try
            {
                // Page 0 is loaded when the folder is not initialized, so that ItemsCount can be
                // read next.
                if (!Folder.IsInitialized)
                    await Controller.LoadPageAsync(Folder, 0, false, DorsaLorApi.MaximumRetries, _cancelSource);

                var itemsCount = Folder.ItemsCount;
                // An unknown count ends the run; the finally block still disposes the throttler
                // and raises Completed.
                if (itemsCount == null)
                    return;

                // UI indexes with no matching content index map to -1 and are dropped.
                var requestIndexes = _uiIndexes?
                    .Select(uiIndex => new IndexPair(Folder.GetContentIndexByUIIndex(uiIndex), uiIndex))
                    .Where(v => v.Index != -1).ToList();
                if (requestIndexes == null)
                {
                    int shift = 0;
                    if (_skipIdAndBeforeIt is long skipIdAndBeforeIt)
                    {
                        // If the id is not among loaded rows, dirty pages are loaded one at a time
                        // until it appears or none remain.
                        int? skipIndex = Folder.GetContentIndex(skipIdAndBeforeIt);
                        if (skipIndex == null)
                        {
                            // Load required pages!
                            var pageIndexes = new Queue<int>(Folder.GetDirtyPages());
                            while (skipIndex == null && pageIndexes.Any())
                            {
                                await Controller.LoadPageAsync(Folder, pageIndexes.Dequeue(), false, DorsaLorApi.MaximumRetries, _cancelSource);
                                skipIndex = Folder.GetContentIndex(skipIdAndBeforeIt);
                            }
                        }

                        // For example, a skip id found at index 4 gives shift 5, so rows 0 to 4
                        // are locked and processing starts at 5; an id never found gives shift 0.
                        if (skipIndex != null)
                            shift = skipIndex.Value + 1;
                    }

                    // Set lock on skipped items
                    for (int index = 0; index < shift; index++)
                        Folder.PutLockedItem(index);

                    requestIndexes = Enumerable.Range(shift, itemsCount.Value - shift)
                        .Select(index => new IndexPair(index))
                        .ToList();
                }

                // With lazy loading off, every dirty page covering the requested rows is fetched
                // in one call before any action runs, bracketed by the two page-loading events.
                if (!_lazyPagesLoading)
                {
                    RequiredPagesLoading?.Invoke();
                    await Controller.LoadPagesAsync(Folder, Folder.GetDirtyPages(requestIndexes.Select(p => p.Index).ToList()), false, DorsaLorApi.MaximumRetries, _cancelSource);
                    RequiredPagesLoaded?.Invoke();
                }

                // Wait loading process
                int loadedCount = 0;
                var allTasks = new HashSet<Task>();
                var handledTargets = new HashSet<ResultT>();

                foreach (var indexPair in requestIndexes)
                {
                    if (_cancelSource?.IsCancellationRequested ?? false)
                        break;

                    // Each iteration takes a semaphore slot; the row task's finally block releases
                    // it, unless the limit is shrinking concurrency.
                    await throttler.WaitAsync();
                    // Checked after the wait because a finished task may have counted the last
                    // allowed row while this loop was blocked.
                    if ((_cancelSource?.IsCancellationRequested ?? false) || (_limit != null && (_limit.Value - loadedCount) == 0))
                        break;

                    int localIndex = indexPair.Index;
                    int? localUiIndex = indexPair.UiIndex;

                    allTasks.Add(Task.Run(() =>
                    {
                        // Set to false when this row retires its slot, so the semaphore never
                        // hands that slot out again.
                        bool releaseEnter = true;
                        try
                        {
                            // Waiting on the continuation keeps the slot held until the action has
                            // finished, and exceptions raised there reach Task.WhenAll through
                            // this task.
                            Load(localIndex, _cancelSource).ContinueWith(task =>
                            {
                                // A cancelled run skips the action but still releases the slot.
                                if (_cancelSource?.IsCancellationRequested ?? false)
                                    return;

                                var result = ToResult(task.Result);

                                // Result validation
                                if (!IsValid(localIndex, task.Result))
                                {
                                    _failedAction?.Invoke(localIndex, result);
                                    return;
                                }

                                // Limit range
                                if (_limit != null)
                                {
                                    lock (limitLocker)
                                    {
                                        // Each valid row increments loadedCount; when fewer rows
                                        // remain than slots, one slot is retired. For example,
                                        // limit 3 with 3 slots: after row 1, 2 remain so slots
                                        // drop to 2; after row 2, 1 remains so slots drop to 1;
                                        // after row 3 the last slot is released, the loop sees 0
                                        // remaining and stops.
                                        if ((_limit.Value - ++loadedCount) < actualThrottleSize && actualThrottleSize > 1)
                                        {
                                            actualThrottleSize--;
                                            releaseEnter = false;
                                        }
                                    }
                                }

                                // Unique range
                                lock (uniqueLocker)
                                {
                                    // A result already handled by another row is skipped without
                                    // raising the action events.
                                    if (handledTargets.Contains(result))
                                        return;

                                    handledTargets.Add(result);
                                }

                                // On start processing
                                ActionPerforming?.Invoke(localIndex, localUiIndex, task.Result);

                                // ActionPerformed is raised in finally, so it follows
                                // ActionPerforming even when the action throws; both events are
                                // raised on a pool thread.
                                try
                                {
                                    _actionAsync?.Invoke(localIndex, result, _cancelSource).Wait();
                                }
                                finally
                                {
                                    // On processed
                                    ActionPerformed?.Invoke(localIndex, localUiIndex, task.Result);
                                }
                            }).Wait();
                        }
                        finally
                        {
                            if (releaseEnter)
                                throttler.Release();
                        }
                    }));
                }

                // Run completes only after every started row task has finished, including those
                // still running when the loop broke.
                await Task.WhenAll(allTasks);
            }
            finally
            {
                // Completed is raised even after a failure or early return, so the synchronizer is
                // restarted.
                throttler.Dispose();
                Completed?.Invoke();
            }
        }
    }
}
