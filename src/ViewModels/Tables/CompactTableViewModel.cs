/*
 * Drives a table whose rows are blank placeholders filled on demand. The view marks row indexes as
 * requested or refused. StartRowsLoading runs one load pass at a time on the thread pool: it picks
 * the lowest requested index, fetches entities from the controller in parallel and binds up to
 * five consecutive rows. It then schedules itself again until no requests remain. ResetRows
 * resizes the row list on the captured UI context, and a shared lock keeps resizing and row
 * snapshots from overlapping.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ReadyShipper.Controllers;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Folders;
using ReadyShipper.Model.Packagings;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Utils.UI;
using ReadyShipper.ViewModels.Settings.Packagings;

namespace ReadyShipper.ViewModels.Tables
{
    /// <summary> View-model which works with compact table controls like orders pages and packaging settings</summary>
    /// <typeparam name="T"> Poco class, which stores all loading data </typeparam>
    /// <typeparam name="ControllerT"> Controller that provides functionality of loading parts of data </typeparam>
    public abstract class CompactTableViewModel<T, RowT, ControllerT> : PropertyNotifier
        where T : class, new()
        where RowT : PropertyNotifier<T>, IRowViewModelStatus, new()
        where ControllerT : CompactTableController<T>
    {
        /// <summary>
        /// Captured in the constructor so ResetRows can make row changes on the context that
        /// created the view model.
        /// </summary>
        private readonly SynchronizationContext _uiContext;
        /// <summary>
        /// Row indexes the view has asked for and that are not yet loaded or refused; each pass
        /// starts from the lowest one.
        /// </summary>
        private readonly ConcurrentHashSet<int> _requestedIndexes = new ConcurrentHashSet<int>();
        private volatile object _loadingLocker = new object();
        private volatile object _rowsChangingLocker = new object();
        /// <summary>
        /// Start index of the running pass. RefuseRowLoading compares against it to cancel a pass
        /// whose first row is no longer wanted.
        /// </summary>
        private volatile int _indexLoading;
        private volatile CancellationTokenSource _loadingCancelToken;
        private volatile bool _isLoading;

        protected abstract ICompactFolder<T> CurrentFolder { get; }

        /// <summary> Rows in grid </summary>
        public ObservableCollection<RowT> Rows { get; } = new ObservableCollection<RowT>();

        public abstract ControllerT Controller { get; }

        protected CompactTableViewModel()
        {
            _uiContext = SynchronizationContext.Current;
            ResetRows(0, null);
        }

        /// <summary> Update quantity of rows on ui by current folder size </summary>
        public void ResetRows(int count, Action<int> cancelLoading)
        {
            _uiContext.SendIfContextExists(x =>
            {
                lock (_rowsChangingLocker) //Difference sync for backgroundRequestedIndexesLoading and ui
                {
                    // Rows are removed from the end backwards so each index stays valid. The
                    // callback gets each dropped index, and each row is detached before removal;
                    // for example, resetting 7 rows to 4 drops indexes 6, 5 and 4.
                    for (var i = Rows.Count; i > count; i--)
                    {
                        cancelLoading?.Invoke(i-1);
                        Rows[i-1].ChangeSource(null);
                        Rows.RemoveAt(i-1);
                    }

                    // Added rows stay blank until a load pass binds them.
                    while (Rows.Count < count)
                    {
                        Rows.Add(new RowT());
                    }
                }
            });
        }

        /// <summary> Request loading of a row into ui </summary>
        public void RequestRowLoading(int index)
        {
            _requestedIndexes.Add(index);
        }

        public void RefuseRowLoading(int index)
        {
            _requestedIndexes.Remove(index);
            // Cancels the running pass only when its start index is refused. Refusing a later row
            // of the same batch does not stop it.
            if (_indexLoading == index)
            {
                _loadingCancelToken?.Cancel();
            }
        }

        public void RefuseRowLoading(int firstIndex, int lastIndex)
        {
            for (var i = firstIndex; i <= lastIndex; i++)
                RefuseRowLoading(i);
        }

        public void RefuseRowLoading()
        {
            _requestedIndexes.Clear();
            _loadingCancelToken?.Cancel();
        }

        /// <summary> Execute requested commands to load rows </summary>
        public void StartRowsLoading()
        {
            if(CurrentFolder == null)
                return;

            // The pass is awaited on a pool thread, so callers return at once. The continuation in
            // LoadRowsAsync calls back here to chain the next pass.
            Task.Run(() => LoadRowsAsync(CurrentFolder).Wait());
        }

        /// <summary> Execute requested commands to load rows </summary>
        public async Task LoadRowsAsync(ICompactFolder<T> folder)
        {
            if (_isLoading) return;
            // With nothing requested, the folder's RemoveNotFoundItems is called and no further
            // pass is scheduled.
            if (_requestedIndexes.Count == 0)
            {
                folder.RemoveNotFoundItems();
                return;
            }
            List<int> requestedIndexes;

            lock (_loadingLocker)
            {
                // The snapshot is taken and the flag rechecked under the lock, since another pass
                // may have started after the first check.
                requestedIndexes = _requestedIndexes.ToImmutableList();
                if (_isLoading) return;
                if (!requestedIndexes.Any())
                {
                    folder.RemoveNotFoundItems();
                    return;
                }
                // LastLoadedAt stays at DateTime.MaxValue while a pass runs and is set to the
                // current time when it ends.
                folder.LastLoadedAt = DateTime.MaxValue;
                _isLoading = true;
                // Only the lowest request starts a pass, so requests {12, 3, 8} load from row 3
                // first.
                _indexLoading = requestedIndexes.Min();
                _loadingCancelToken = new CancellationTokenSource();
            }
            // The continuation runs after success and failure alike, so the chain of passes
            // continues either way.
            await Task.Factory.StartNew(()
            =>
            {
                try
                {
                    // The callback drops each bound row index from the requests, so rows filled as
                    // part of the batch are not requested again.
                    LoadRowAsync(folder, _indexLoading,
                        index => _requestedIndexes.Remove(index), _loadingCancelToken).Wait();
                }
                finally
                {
                    // The start index is removed even when the load failed or found nothing, so a
                    // row that cannot load does not block later passes.
                    _requestedIndexes.Remove(_indexLoading);
                    folder.LastLoadedAt = DateTime.Now;
                    _isLoading = false;
                }
            }).ContinueWith(t => StartRowsLoading());
        }

        /// <summary> Request loading some row on ui, update row binding and row status </summary>
        public virtual async Task LoadRowAsync(ICompactFolder<T> folder, int uiIndex, Action<int> loadedEntities, CancellationTokenSource tokenSource, byte throttleSize = 5)
        {
            // A batch size outside 1 to 5 falls back to 5, which caps both the rows bound per call
            // and the fetches in flight.
            if (throttleSize < 1 || throttleSize > 5)
                throttleSize = 5;
            if(uiIndex < 0 || uiIndex >= Rows.Count)
                return;
            List<RowT> rowsList;
            lock (_rowsChangingLocker)
            {
                // Checked again under the lock because ResetRows may shrink Rows after the first
                // check.
                if(uiIndex < 0 || uiIndex >= Rows.Count)
                    return;
                // Near the end of the list fewer rows come back; for example, index 98 of 100 rows
                // gives 2.
                rowsList = Rows.Skip(uiIndex).Take(throttleSize).ToList();
            }
            rowsList.ForEach(row => { row.ContentStatus = RowViewModelStatus.Loading; });
            var contentIndex = folder.GetContentIndexByUIIndex(uiIndex);
            var isFound = false;
            var foundEntities = new ConcurrentDictionary<int, T>();
            var throttler = new SemaphoreSlim(throttleSize);
            var allTasks = new HashSet<Task>();
            // Scans content positions from the mapped index, stopping at 20 when ItemsCount is
            // null. No new fetch starts once a match is found or the token is cancelled, but
            // fetches already in flight still finish.
            for (var index = contentIndex; index < (folder.ItemsCount ?? 20); index++)
            {
                await throttler.WaitAsync();
                if (isFound || tokenSource?.IsCancellationRequested == true)
                    break;
                int localIndex = index;
                allTasks.Add(Task.Run(() =>
                {
                    try
                    {
                        Controller.GetEntityByIndexAsync(folder, localIndex, ReadyCloudApi.MaximumRetries, tokenSource)
                        .ContinueWith(t =>
                        {
                            // A result is kept only when the folder reports a match at that
                            // position, and any match sets isFound.
                            var match = folder.IsContentMatched(localIndex);
                            if(match)
                                foundEntities.AddOrUpdate(localIndex, t.Result, ((key, oldValue) => t.Result));
                            isFound |= match;
                        }).Wait();
                    }
                    finally
                    {
                        throttler.Release();
                    }
                }));
            }

            try
            {
                await Task.WhenAll(allTasks);
            }
            catch
            {
                // If any fetch fails, every row of the batch is detached and marked not loaded
                // before the error is rethrown to the pass.
                rowsList.ForEach(row =>
                {
                    row.ChangeSource(null);
                    row.ContentStatus = RowViewModelStatus.NotLoaded;
                });
                throw;
            }
            // Cancellation or no match leaves the whole batch blank and marked not loaded.
            if ((tokenSource?.IsCancellationRequested ?? false) || !isFound)
            {
                rowsList.ForEach(row =>
                {
                    row.ChangeSource(null);
                    row.ContentStatus = RowViewModelStatus.NotLoaded;
                });
                return;
            }

            // Matches are bound in content order to consecutive rows. Matches at positions 40, 41
            // and 43 fill rows uiIndex to uiIndex+2, and matches beyond the batch are dropped.
            var entities = foundEntities.OrderBy(p => p.Key).Select(p => p.Value).ToList();
            for (var i = 0; i < entities.Count && i < rowsList.Count; i++)
            {
                rowsList[i].ChangeSource(entities[i]);
                loadedEntities?.Invoke(uiIndex+i);
            }
            rowsList.ForEach(row =>
            {
                // Rows left without an entity end as not loaded, so a partial batch shows its
                // loaded rows followed by unloaded ones.
                row.ContentStatus = !row.IsEmpty ? RowViewModelStatus.Loaded : RowViewModelStatus.NotLoaded;
            });
        }
    }
    
    /// <summary>
    /// Binds the generic table to packagings, their row view model and their controller; subclasses
    /// still supply the folder and the controller.
    /// </summary>
    public abstract class PackagingsTableViewModel : CompactTableViewModel<Packaging, PackagingViewModel, PackagingsTableController>
    {
    }
}
