/*
 * Loads up to the first 100 packagings into a compact folder on a background task, reporting
 * success as a bool and stopping early when the cancellation source is signalled. With full
 * content it fetches whole pages, learning the total from page 0 if it is still unknown. Otherwise
 * it fetches rows one at a time, with at most ThrottleSize requests in flight. The fetch overrides
 * route every request to PackagingController.Instance. When more than 100 packagings exist, a
 * warning is written to the main window log once per controller instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using com.nortetor.cordage.readycloud.responses;
using ReadyShipper.Constants;
using ReadyShipper.Model.Folders;
using ReadyShipper.Model.Packagings;
using ReadyShipper.ReadyCloud;
using ReadyShipper.ReadyCloud.Packagings;
using ReadyShipper.Utils;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.Controllers
{
    public class PackagingsTableController : CompactTableController<Packaging>
    {
        private bool _alreadyWarned = false;
        /// <summary>
        /// Upper bound on concurrent per-row downloads in the one-by-one mode.
        /// </summary>
        public const byte ThrottleSize = 5;

        protected override async Task<Packaging> GetEntityAsync(long id, byte retries, CancellationTokenSource cancelSource)
        {
            return await PackagingController.Instance.GetAsync(id, retries, cancelSource);
        }

        protected override async Task<ReadyCloudPage> DownloadEntityPageAsync(int pageNum, int limit,
                        IReadOnlyDictionary<string, string> filters, string orderBy, bool fullContent, byte retries, CancellationTokenSource cancelSource)
        {
            return await PackagingController.Instance.DownloadPageAsync(pageNum, limit, filters, orderBy, fullContent, retries, cancelSource);
        }

        protected async Task<bool> DownloadFirst100RowsAtOnceAsync(CompactPackagingFolder folder, CancellationTokenSource cancelSource)
        {
            // When the total count is unknown, page 0 is fetched first; a cancellation after it
            // returns false.
            if (!folder.ItemsCount.HasValue)
            {
                await LoadPageAsync(folder, 0, true, retries: ReadyCloudApi.MaximumRetries, cancelSource);
                if (cancelSource?.IsCancellationRequested == true)
                {
                    return false;
                }
            }
            // 100 here is the magic number because ReadyCloud API doesn't support passing a limit more than 100.
            List<int> pages = folder.GetDirtyPages().Where(pi => pi < 100 / folder.MaximumItemsPerPage).ToList();
            foreach (int pageIndex in pages)
            {
                await LoadPageAsync(folder, pageIndex: pageIndex, true, retries: ReadyCloudApi.MaximumRetries, cancelSource);
                if (cancelSource?.IsCancellationRequested == true)
                {
                    return false;
                }
            }
            return true;
        }

        protected async Task<bool> DownloadFirst100RowsOneByOneAsync(CompactPackagingFolder folder, CancellationTokenSource cancelSource)
        {
            // Download first row synchronously to make sure that total amount of packagings is set.
            await GetEntityByIndexAsync(folder, index: 0, retries: ReadyCloudApi.MaximumRetries, cancelSource);

            if (!folder.ItemsCount.HasValue)
            {
                // Nothing is found.
                return true;
            }

            SemaphoreSlim throttler = new SemaphoreSlim(ThrottleSize);
            HashSet<Task> allTasks = new HashSet<Task>();
            // Row 0 is already loaded, so indexes start at 1; with 250 packagings, indexes 1 to 99
            // are fetched, and with 3, only 1 and 2.
            for (int index = 1; index < System.Math.Min(100, folder.ItemsCount.Value); index++)
            {
                // Wait here until a throttle is released.
                await throttler.WaitAsync();
                if (cancelSource?.IsCancellationRequested == true)
                {
                    break;
                }
                // Copied because the lambda would otherwise capture the shared loop variable and
                // could read a later index.
                int localIndex = index;
                allTasks.Add(Task.Run(() =>
                {
                    try
                    {
                        // Blocks a thread-pool thread until the fetch ends; the finally releases
                        // the slot even when the fetch throws, so the loop cannot stall waiting
                        // for it.
                        GetEntityByIndexAsync(folder, localIndex, retries: ReadyCloudApi.MaximumRetries, cancelSource).Wait();
                    }
                    finally
                    {
                        throttler.Release();
                    }
                }));
            }
            // Waits for every started fetch; a fetch that threw makes this await throw as well.
            await Task.WhenAll(allTasks);
            return !(cancelSource?.IsCancellationRequested ?? false);
        }

        public async Task<bool> DownloadFirst100RowsAsync(CompactPackagingFolder folder, bool fullContent, CancellationTokenSource cancelSource)
        {
            return fullContent
                ? await DownloadFirst100RowsAtOnceAsync(folder, cancelSource)
                : await DownloadFirst100RowsOneByOneAsync(folder, cancelSource);
        }

        public virtual Task StartDownloadFirst100Rows(CompactPackagingFolder folder, bool fullContent, CancellationTokenSource cancelSource)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    Log.Trace("Start packaging rows downloading (the first 100) ...");
                    // Marks the content stale first so the following download treats what the
                    // folder already holds as outdated.
                    folder.MarkContentAsDirty();
                    bool result = DownloadFirst100RowsAsync(folder, fullContent, cancelSource).Result;
                    // A false result or an unknown count ends silently, without the trace or the
                    // warning.
                    if (!result || !folder.ItemsCount.HasValue)
                    {
                        return;
                    }

                    Log.Trace($"Downloaded {System.Math.Min(100, folder.ItemsCount.Value)} of {folder.ItemsCount.Value} packagings.");
                    // The warning appears once per controller instance, and only when the total
                    // exceeds 100.
                    if (_alreadyWarned || folder.ItemsCount.Value <= 100) return;
                    _alreadyWarned = true;
                    MainWindow.AddLogWithDispatcher($"Loaded only 100 of {folder.ItemsCount.Value} packagings. Click <a href=\"http://readyshipper/core/settings/packaging\">here</a> to remove duplicates.", SeverityLevel.Warn);
                }
                catch (System.Exception excp)
                {
                    // Any failure, including one wrapped by Result, is logged here, so the
                    // returned task still completes without a fault.
                    excp.Log($"Failed to download the first 100 packagings.");
                }
            });
        }

    }
}
