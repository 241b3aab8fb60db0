/*
 * Loads server-side list content into folders one page at a time and keeps each folder's item
 * count current. A request for the entity at an index goes through GetEntityByIndexAsync, which
 * finds the folder item with GetFolderItemByIndexAsync. That method downloads the item's page
 * through LoadPageAsync and LoadPagesAsync when the cached item is missing or dirty, and the
 * entity is then fetched by id through the subclass's GetEntityAsync. Subclasses supply the two
 * abstract download methods, and this class turns their results into folder updates, events and
 * cancellation. One semaphore serializes page loads and a second serializes size refreshes, each
 * shared by every folder the instance serves.
 */
using com.nortetor.cordage.readycloud.exceptions;
using com.nortetor.cordage.readycloud.responses;
using ReadyShipper.Model.Folders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Utils.UI;

namespace ReadyShipper.Controllers {

    public abstract class CompactTableController<T> : PropertyNotifier {
        /// <summary>
        /// Handlers receive the ids of the page just loaded, in the order the server returned them.
        /// </summary>
        public delegate void PageDownloadedEventHandler(CompactTableController<T> sender, List<long> ids);

        public event Action Downloading;
        public event Action Downloaded;
        public event Action<string> DownloadingFailed;
        public event PageDownloadedEventHandler PageDownloaded;

        public event Action<T, bool> NativeFilterApplied;

        /// <summary>
        /// Lets only one page load run at a time per controller instance. It is taken in
        /// GetFolderItemByIndexAsync, not inside LoadPagesAsync itself.
        /// </summary>
        private volatile SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Kept separate so that size refreshes queue among themselves without waiting behind page
        /// loads.
        /// </summary>
        private volatile SemaphoreSlim _semaphoreFolderSizes = new SemaphoreSlim(1);

        private readonly SynchronizationContext _uiContext;

        protected CompactTableController() {
            // Whatever context is current on the constructing thread is the one later folder
            // updates are routed through, so the controller should be built on the UI thread.
            _uiContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// If a DownloadingFailed subscriber throws, the exception is logged and rethrown, so it
        /// reaches the caller of the load that failed.
        /// </summary>
        private void HandleError(string message) {
            try {
                Log.Error(message);

                DownloadingFailed?.Invoke(message);
            } catch (Exception ex) {
                ex.Log();
                throw;
            }
        }

        /// <summary>
        /// Returns default(T) instead of throwing when the item cannot be resolved, is dirty or
        /// locked, when the download fails, or when the server reports the entity missing; in that
        /// last case the item is flagged IsNotFound. IsMatched caches the native filter result, so
        /// the filter runs and NativeFilterApplied fires only the first time an item's entity is
        /// loaded.
        /// </summary>
        public virtual async Task<T> GetEntityByIndexAsync(ICompactFolder<T> folder, int index, byte retries, CancellationTokenSource cancelSource) {
            var item = await GetFolderItemByIndexAsync(folder, index, retries, cancelSource);
            // Locked items are the placeholders HandleLoadedPage writes for positions the server
            // did not fill.
            if (item == null || item.IsDirty || item.IsLocked) {
                return default(T);
            }

            try {
                var result = await GetEntityAsync(item.Id, retries, cancelSource);
                if (item.IsMatched == null) {
                    item.IsMatched = folder.Filter.Native.IsApplied(result);
                    NativeFilterApplied?.Invoke(result, (bool)item.IsMatched);
                }
                return result;
            } catch (DownloadException ex) {
                ex.Log();
            } catch (NotFoundException) {
                item.IsNotFound = true;
            }
            return default(T);
        }
        /// <summary>
        /// The fast path reads the cache without the semaphore. The slow path checks again under
        /// the semaphore, so concurrent requests for indexes on the same page cause a single
        /// download: the first caller loads the page and the others find it cached. A broken folder
        /// cancels the caller's token source, which also stops other requests that share it.
        /// </summary>
        public virtual async Task<CompactFolderItem> GetFolderItemByIndexAsync(ICompactFolder<T> folder, int index,
            byte retries, CancellationTokenSource cancelSource) {
            if (folder.BrokenContent) {
                if (cancelSource?.IsCancellationRequested == false) {
                    cancelSource.Cancel();
                }
                return null;
            }

            // Check if we have a content - no locking because it is not critical
            var content = folder.GetContent(index);
            if (content != null && !content.IsDirty) {
                return content;
            }

            await _semaphore.WaitAsync();
            try {
                // Recheck if requested even earlier
                if (cancelSource?.IsCancellationRequested == true) {
                    return null;
                }

                content = folder.GetContent(index);
                if (content == null || content.IsDirty) {
                    // Custom-content folders fill themselves locally instead of downloading.
                    if (folder.CustomContent) {
                        folder.LoadCustomContent();
                    } else {
                        // Only the one page holding the index is loaded, without full content.
                        await LoadPageAsync(folder, folder.ToPageIndex(index), false, retries, cancelSource);
                    }
                }
            } finally {
                _semaphore.Release();
            }
            // Read after the semaphore is released; this is still null if the load was cancelled,
            // failed or found no page.
            return folder.GetContent(index);
        }

        public virtual async Task LoadPageAsync(ICompactFolder<T> folder, int pageIndex, bool fullContent, byte retries,
            CancellationTokenSource cancelSource) {
            await LoadPagesAsync(folder, new List<int> { pageIndex }, fullContent, retries, cancelSource);
        }

        /// <summary>
        /// Pages are downloaded in the given order until the queue is empty or cancellation is
        /// requested. Downloaded is raised from finally, so it pairs with Downloading even on an
        /// early return or an exception. A null page or PageNotFoundException ends the batch and
        /// cancels the token source. DownloadViewException marks the folder broken and is not
        /// rethrown, while any other exception goes to HandleError and is rethrown.
        /// </summary>
        public virtual async Task LoadPagesAsync(ICompactFolder<T> folder, IEnumerable<int> pageIndexes,
            bool fullContent, byte retries, CancellationTokenSource cancelSource) {
            if (folder.BrokenContent) {
                if (cancelSource?.IsCancellationRequested == false) {
                    cancelSource.Cancel();
                }
                return;
            }

            var pagesQueue = new Queue<int>(pageIndexes);
            Downloading?.Invoke();
            try {
                while (pagesQueue.Any() && cancelSource?.IsCancellationRequested != true) {
                    var pageIndex = pagesQueue.Dequeue();

                    try {
                        // Each request asks for MaximumItemsPerPage items, using the filters and
                        // sort key of the folder's remote filter.
                        var downloadedPage = await DownloadEntityPageAsync(
                            pageIndex + 1, // API num page start from 1
                            folder.MaximumItemsPerPage, folder.Filter.RC.Filters, folder.Filter.RC.OrderByKey,
                            fullContent,
                            retries, cancelSource);

                        if (downloadedPage == null) {
                            if (cancelSource?.IsCancellationRequested == false) {
                                cancelSource.Cancel();
                            }
                            return;
                        }

                        var ids = downloadedPage.getIds().ToNativeList<long>(p => p.longValue());
                        // The full count is taken from every page, so the folder size follows
                        // server-side changes between pages.
                        HandleLoadedPage(folder, (int)downloadedPage.getFullCount(), pageIndex, ids);
                        PageDownloaded?.Invoke(this, ids);
                    } catch (PageNotFoundException) {
                        // Reset folder's real size if it is defined
                        if (folder.ItemsCount.HasValue) {
                            // Example: with 50 items per page, a missing page 3 and ItemsCount
                            // 400, count = min(400, 150) = 150, because pages 0 to 2 hold at most
                            // 150 items.
                            var count = Math.Min(folder.ItemsCount.Value, pageIndex * folder.MaximumItemsPerPage);
                            
                            // Raise currect count
                            _uiContext.SendIfContextExists(x => {
                                folder.SetItemsCount(count);
                            });
                        }

                        if (cancelSource?.IsCancellationRequested == false) {
                            cancelSource.Cancel();
                        }
                        return;
                    }
                }
            } catch (DownloadViewException brokenContentEx) {
                _uiContext.SendIfContextExists(x => {
                    // Once the folder is marked broken, later calls to GetFolderItemByIndexAsync
                    // and LoadPagesAsync return at once and cancel their token source.
                    folder.MarkContentBroken(brokenContentEx.Message);
                });
            } catch (Exception ex) {
                ex.Log("Unable to load page using OrdersTableController");
                HandleError($"Unexpected exception on folder page loading because of: {ex.Message}");
                throw;
            } finally {
                Downloaded?.Invoke();
            }
        }

        /// <summary>
        /// Runs inside folder.SetItems with the new full count. Returned ids are stored at their
        /// positions on the page. If fewer came back than GetPageSize expects, the remaining slots
        /// get locked placeholders. Example: a page expecting 50 that returns 47 ids fills slots 0
        /// to 46 with ids and locks 47 to 49.
        /// </summary>
        private void HandleLoadedPage(ICompactFolder<T> folder, int fullCount, int pageIndex, List<long> pageContent) {
            // Update folder's items range
            folder.SetItems(fullCount, f => {

                // Update cache
                for (var i = 0; i < pageContent.Count; i++) {
                    f.PutItem(pageIndex, i, pageContent[i]);
                }

                // Check if lost container items
                var expectedCount = f.GetPageSize(pageIndex);
                for (var i = pageContent.Count; i < expectedCount; i++) {
                    f.PutLockedItem(pageIndex, i);
                }
            });
        }

        /// <summary>
        /// Refreshes ItemsCount for each folder in turn while holding the size semaphore. A null
        /// list does nothing, and cancellation stops the pass before the next folder. Folders that
        /// are initialized and up to date, broken, or custom are skipped; a custom folder that is
        /// not yet initialized loads its content locally instead.
        /// </summary>
        public async Task LoadActualFolderSizesAsync<FolderT>(List<FolderT> folders, byte retries, CancellationTokenSource cancelSource) 
            where FolderT : ICompactFolder<T> {
            if (folders == null) {
                return;
            }

            await _semaphoreFolderSizes.WaitAsync();
            try {
                foreach (var folder in folders) {
                    if (cancelSource?.IsCancellationRequested == true) {
                        return;
                    }

                    // Update content count only if needed
                    if (folder.IsInitialized && folder.IsUpToDate(false)) {
                        continue;
                    }

                    // Do not update size if content is broken
                    if (folder.BrokenContent) {
                        continue;
                    }
                    // Do not update size for custom content
                    if (folder.CustomContent) {
                        if (!folder.IsInitialized) {
                            folder.LoadCustomContent();
                        }
                        continue;
                    }

                    var actualSize = await LoadActualFolderSizeAsync(folder, retries, cancelSource);
                    // actualSize is null when the request failed, returned nothing or was
                    // cancelled, and that null is passed on to SetItemsCount.
                    folder.SetItemsCount(actualSize);
                }
            } catch (DownloadException ex) {
                ex.Log();
            } finally {
                _semaphoreFolderSizes.Release();
            }
        }

        private async Task<int?> LoadActualFolderSizeAsync(ICompactFolder<T> folder, byte retries, 
                                                           CancellationTokenSource cancelSource) 
        {
            try {
                // Page 1 with a limit of 1 and no sort order is the smallest request that still
                // returns the full count, which is all that is used.
                var downloadedPage = await DownloadEntityPageAsync(1, 1, folder.Filter.RC.Filters, null, false, retries,
                    cancelSource);
                if (downloadedPage == null) {
                    if (cancelSource?.IsCancellationRequested == false) {
                        cancelSource.Cancel();
                    }
                    return null;
                }
                return (int)downloadedPage.getFullCount();
            } catch (DownloadViewException brokenContentEx) {
                _uiContext.SendIfContextExists(x => {
                    folder.MarkContentBroken(brokenContentEx.Message);
                });
            } catch (Exception ex) {
                ex.Log($"Unable to load actual folder size for {folder.Title}");
                // Unlike LoadPagesAsync, the error is reported but not rethrown, and the method
                // returns null.
                HandleError($"Unexpected exception on folder actual size loading because of: {ex.Message}");
            }
            return null;
        }

        protected abstract Task<T> GetEntityAsync(long id, byte retries, CancellationTokenSource cancelSource);
        /// <summary>
        /// pageNum is 1-based. Callers treat a null page as a reason to stop and cancel.
        /// </summary>
        protected abstract Task<ReadyCloudPage> DownloadEntityPageAsync(int pageNum, int limit, 
            IReadOnlyDictionary<string, string> filters, string orderBy, 
            bool fullContent, byte retries, CancellationTokenSource cancelSource);
    }
}
