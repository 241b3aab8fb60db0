/*
 * Finds the content index of one item id in an ICompactFolder, downloading pages only as far as
 * needed. Run returns at once if the folder already holds the id; otherwise it pauses the
 * synchronizer, subscribes to the controller's PageDownloaded event, loads page 0 if the item
 * count is unknown and then every dirty page, and cancels the shared token source once a
 * downloaded page lists the id. PagesLoading and PageLoaded report progress, and Completed passes
 * the index found or null.
 */
using ReadyShipper.Controllers;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Builders
{
    public class SearchBuilder<T, ResultT>
    {
        private CancellationTokenSource? _cancelSource;

        protected CompactTableController<T> Controller { get; }
        protected SynchronizationController SyncController { get; }
        protected ICompactFolder<T> Folder { get; }
        protected long Id { get; }

        public event StartedEventHandler? Started;
        public event PagesLoadingEventHandler? PagesLoading;
        public event PageLoadedEventHandler? PageLoaded;
        public event CompletedEventHandler? Completed;

        public delegate void StartedEventHandler(SearchBuilder<T, ResultT> sender);
        public delegate void PagesLoadingEventHandler(SearchBuilder<T, ResultT> sender, int pagesCount, int itemsCount);
        public delegate void PageLoadedEventHandler(SearchBuilder<T, ResultT> sender);
        public delegate void CompletedEventHandler(SearchBuilder<T, ResultT> sender, int? contentIndex);

        public SearchBuilder(CompactTableController<T> controller, SynchronizationController syncController, ICompactFolder<T> folder, long id)
        {
            Controller = controller;
            SyncController = syncController;
            Folder = folder;
            Id = id;

            Started += s => SyncController?.StopSynchronizer();
            Completed += (s, index) => SyncController?.StartSynchronizer();
        }

        public SearchBuilder<T, ResultT> AssignPagesLoadingEventHandler(PagesLoadingEventHandler eventHandler)
        {
            PagesLoading += eventHandler;

            return this;
        }

        public SearchBuilder<T, ResultT> AssignPageLoadedEventHandler(PageLoadedEventHandler eventHandler)
        {
            PageLoaded += eventHandler;

            return this;
        }

        public SearchBuilder<T, ResultT> SetCancellationTokenSource(CancellationTokenSource cancelSource)
        {
            _cancelSource = cancelSource;

            return this;
        }

        public async Task<int?> Run()
        {
            int? index = Folder.GetContentIndex(Id);

            // An id already present returns without raising Started or Completed, so the
            // synchronizer is not paused.
            if (index.HasValue)
            {
                return index;
            }

            Started?.Invoke(this);

            _cancelSource = _cancelSource ?? new CancellationTokenSource();
            // Cancelling the source passed to the page loads is how the search stops once the id
            // arrives; the IsCancellationRequested check skips a second Cancel when later pages
            // also list it.
            var pageDownloadedAction = new CompactTableController<T>.PageDownloadedEventHandler((s, ids) =>
            {
                if (ids.Contains(Id) && !_cancelSource.IsCancellationRequested)
                {
                    _cancelSource.Cancel();
                }

                PageLoaded?.Invoke(this);
            });

            Controller.PageDownloaded += pageDownloadedAction;

            try
            {
                // When the total is unknown, page 0 is loaded first and reported as one page of
                // MaximumItemsPerPage items; if the total is still unknown the search returns
                // null.
                if (!Folder.ItemsCount.HasValue)
                {
                    PagesLoading?.Invoke(this, 1, Folder.MaximumItemsPerPage);

                    await Controller.LoadPageAsync(Folder, 0, false, ReadyCloudApi.MaximumRetries, _cancelSource);

                    if (!Folder.ItemsCount.HasValue)
                    {
                        return null;
                    }

                    index = Folder.GetContentIndex(Id);

                    if (index.HasValue)
                    {
                        return index;
                    }
                }

                var dirtyPages = Folder.GetDirtyPages().ToList();

                // Item estimate example: 3 dirty pages of 50 with 120 items in total gives
                // min(150, 120) = 120.
                PagesLoading?.Invoke(this, dirtyPages.Count, Math.Min(dirtyPages.Count * Folder.MaximumItemsPerPage, Folder.ItemsCount ?? 0));

                await Controller.LoadPagesAsync(Folder, dirtyPages, false, ReadyCloudApi.MaximumRetries, _cancelSource);

                index = Folder.GetContentIndex(Id);
            }
            finally
            {
                // The handler is removed on every exit path, including early returns and
                // exceptions, so later downloads on the same controller no longer reach this
                // builder's token source.
                Controller.PageDownloaded -= pageDownloadedAction;

                Completed?.Invoke(this, index);
            }

            return index;
        }
    }
}
