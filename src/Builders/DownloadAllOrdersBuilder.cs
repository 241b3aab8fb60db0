/*
 * Downloads every order of a CompactOrderFolder by index with bounded parallelism, configured
 * through chained setters before Run is awaited. Run fetches index 0 to learn the item count, then
 * schedules one background fetch per remaining index, each gated by a SemaphoreSlim sized from the
 * throttle and the optional limit. Started and Completed bracket the run and, through handlers
 * added in the constructor, pause and resume the SynchronizationController, while OrderLoaded
 * fires after each fetched order.
 */
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Builders
{
    [Obsolete("Use ForEachOrderBuilder instead of.")]
    public class DownloadAllOrdersBuilder
    {
        private CancellationTokenSource? _cancelSource;
        private byte _throttleSize = 5;
        /// <summary>
        /// Null means no limit; SetLimit maps null and values below 1 to null, so SetLimit(0)
        /// clears the limit and SetLimit(10) caps the run at 10 fetched orders.
        /// </summary>
        private int? _limit;
        private long? _skipIdAndBeforeIt;

        protected OrdersTableController Controller { get; }
        protected SynchronizationController SyncController { get; }
        protected CompactOrderFolder Folder { get; }

        public event StartedEventHandler? Started;
        public event OrderLoadedEventHandler? OrderLoaded;
        public event CompletedEventHandler? Completed;

        public delegate void OrderLoadedEventHandler(DownloadAllOrdersBuilder sender);
        public delegate void StartedEventHandler(DownloadAllOrdersBuilder sender);
        public delegate void CompletedEventHandler(DownloadAllOrdersBuilder sender);

        public DownloadAllOrdersBuilder(OrdersTableController controller, SynchronizationController syncController, CompactOrderFolder folder)
        {
            Controller = controller;
            SyncController = syncController;
            Folder = folder;

            // Completed is raised from a finally block in Run, so the synchronizer restarts even
            // after an early return or an exception.
            Started += s => SyncController?.StopSynchronizer();
            Completed += s => SyncController?.StartSynchronizer();
        }

        public DownloadAllOrdersBuilder AssignOrderLoadedEventHandler(OrderLoadedEventHandler eventHandler)
        {
            OrderLoaded += eventHandler;

            return this;
        }

        public DownloadAllOrdersBuilder SetCancellationTokenSource(CancellationTokenSource cancelSource)
        {
            _cancelSource = cancelSource;

            return this;
        }

        public DownloadAllOrdersBuilder Throttle(byte throttleSize)
        {
            if (throttleSize < 1 || throttleSize > 5)
            {
                throw new ArgumentOutOfRangeException(nameof(throttleSize));
            }

            _throttleSize = throttleSize;

            return this;
        }

        public DownloadAllOrdersBuilder SetLimit(int? limit)
        {
            _limit = limit >= 1 ? limit : null;

            return this;
        }

        public DownloadAllOrdersBuilder SetSkipIdAndBeforeIt(long? skipIdAndBeforeIt)
        {
            _skipIdAndBeforeIt = skipIdAndBeforeIt;

            return this;
        }

        public async Task Run()
        {
            Started?.Invoke(this);

            // A source given to SetCancellationTokenSource is kept so the caller can cancel;
            // otherwise a private one is created and shared with every fetch task.
            _cancelSource = _cancelSource ?? new CancellationTokenSource();

            try
            {
                await Controller.GetEntityByIndexAsync(Folder, 0, ReadyCloudApi.MaximumRetries, _cancelSource);

                // Folder.ItemsCount is read only after the first fetch; if it is still null
                // nothing more is loaded, and Completed still fires.
                int? itemsCount = Folder.ItemsCount;

                if (!itemsCount.HasValue)
                {
                    return;
                }

                OrderLoaded?.Invoke(this);

                int index = 0;

                if (_skipIdAndBeforeIt.HasValue)
                {
                    int? resumeFromIndex = Folder.GetContentIndex(_skipIdAndBeforeIt.Value);

                    if (resumeFromIndex.HasValue)
                    {
                        index = resumeFromIndex.Value + 1;
                    }
                }

                // Without a limit the bound is byte.MaxValue (255), so the throttle size wins;
                // with limit 3 and throttle 5 the semaphore starts with 3 slots.
                int actualThrottleSize = Math.Min(_throttleSize, _limit ?? byte.MaxValue);
                SemaphoreSlim throttler = new(actualThrottleSize);
                object limitLocker = new();
                HashSet<Task> allTasks = [];
                int loadedCount = 0;

                // Indexes before the resume point are passed to Folder.PutLockedItem instead of
                // being fetched.
                for (int i = 0; i < index; ++i)
                {
                    Folder.PutLockedItem(i);
                }

                while (index < itemsCount.Value)
                {
                    // Cancellation and the limit are checked only once a slot is free; tasks
                    // already started are still awaited below.
                    await throttler.WaitAsync();

                    if (_cancelSource.IsCancellationRequested || (_limit.HasValue && _limit.Value - loadedCount == 0))
                    {
                        break;
                    }

                    // Copies the loop counter so each lambda fetches its own index rather than the
                    // value index holds when it runs.
                    int localIndex = index;

                    allTasks.Add(
                        Task.Run(() =>
                        {
                            bool releaseThrottler = true;

                            try
                            {
                                Controller.GetEntityByIndexAsync(Folder, localIndex, ReadyCloudApi.MaximumRetries, _cancelSource).Wait();

                                if (_limit.HasValue)
                                {
                                    lock (limitLocker)
                                    {
                                        // Near the limit a slot is kept instead of released,
                                        // shrinking concurrency. With limit 3 and 3 slots: after
                                        // the first order 3-1=2<3, so 2 slots remain; after the
                                        // second 3-2=1<2, so 1; after the third 3-3=0<1, but the
                                        // size is 1, so the slot is released and the loop then
                                        // breaks on 3-3 being 0.
                                        if (_limit.Value - ++loadedCount < actualThrottleSize && actualThrottleSize > 1)
                                        {
                                            --actualThrottleSize;
                                            releaseThrottler = false;
                                        }
                                    }
                                }

                                OrderLoaded?.Invoke(this);
                            }
                            finally
                            {
                                if (releaseThrottler)
                                {
                                    throttler.Release();
                                }
                            }
                        }));

                    ++index;
                }

                await Task.WhenAll(allTasks);
            }
            finally
            {
                Completed?.Invoke(this);
            }
        }
    }
}
