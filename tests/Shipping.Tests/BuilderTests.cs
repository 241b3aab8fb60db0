/*
 * Checks the builders that page through a folder or run over its orders, using fakes built without
 * constructors that answer only what the builders ask. PagedFolder keeps a count and ids by slot.
 * PageController fills it page by page from a fixed id array, records each page it loads and
 * raises the base class's PageDownloaded event through reflection. OrderTable returns orders after
 * a short delay, counting total loads and the most running at once, which the throttle tests
 * check. OrderFolder fixes the folder size and marks one chosen row as failing its filter.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using com.nortetor.cordage.readycloud.responses;
using ReadyShipper.Builders;
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Folders;
using Xunit;

namespace Shipping.Tests
{
    /// <summary>
    /// The builders that page through a folder (SearchBuilder, ForEachOrderBuilder,
    /// DownloadAllOrdersBuilder). The table controllers and order folders derive from
    /// PropertyNotifier, whose constructor needs WPF: the fakes here are taken without running
    /// constructors and only answer what the builders ask. Orders are opaque to the builders, so
    /// they are bare objects too.
    /// </summary>
    public class BuilderTests
    {
        // Job: find an order's row in a folder whose pages are not loaded yet.
        [Fact]
        public async Task SearchBuilder_IdOnALaterPage_LoadsPagesUntilItIsFoundAndGivesItsIndex()
        {
            // Eight ids at two per page make four pages; id 13 sits at content index 3, on page 1,
            // so page 0 alone cannot answer.
            var folder = new PagedFolder(ids: new long[] { 10, 11, 12, 13, 14, 15, 16, 17 }, perPage: 2);
            var controller = PageController.Create(folder);
            var progress = new List<string>();
            // -1 stands for a Completed event that never fired, since null is itself a possible
            // result.
            int? completedWith = -1;

            var search = new SearchBuilder<string, int?>(controller, null, folder, 13)
                .AssignPagesLoadingEventHandler((s, pages, items) => progress.Add($"{pages} pages, {items} items"));
            search.Completed += (s, index) => completedWith = index;

            var index = await search.Run();

            // DownloadedPages below shows loading stopped after page 1, where 13 turned up, though
            // the folder has four pages.
            Assert.Equal(3, index);
            Assert.Equal(3, completedWith);
            Assert.Equal(new[] { 0, 1 }, controller.DownloadedPages);
            // The first report covers one page while the count is unknown; once page 0 gives a
            // count of eight, the report covers the three pages still dirty, six items, as
            // PagedFolder.GetDirtyPages lists them.
            Assert.Equal(new[] { "1 pages, 2 items", "3 pages, 6 items" }, progress);
        }

        [Fact]
        public async Task SearchBuilder_IdAlreadyLoaded_IsGivenWithoutLoadingOrStarting()
        {
            var folder = new PagedFolder(ids: new long[] { 10, 11, 12 }, perPage: 2);
            var controller = PageController.Create(folder);
            // Loading page 0 here puts 11 at content index 1 before the search is made.
            await controller.LoadPageAsync(folder, 0, false, 1, null);
            var started = false;

            var search = new SearchBuilder<string, int?>(controller, null, folder, 11);
            search.Started += s => started = true;

            Assert.Equal(1, await search.Run());
            Assert.False(started);
            // Only the page loaded above was downloaded, so the search answered from the folder
            // alone.
            Assert.Equal(new[] { 0 }, controller.DownloadedPages);
        }

        [Fact]
        public async Task SearchBuilder_IdNowhere_LoadsEveryPageAndGivesNull()
        {
            // Five ids at two per page give pages 0 to 2, the last holding one id; 99 is on none
            // of them, so every page is loaded.
            var folder = new PagedFolder(ids: new long[] { 10, 11, 12, 13, 14 }, perPage: 2);
            var controller = PageController.Create(folder);
            int? completedWith = -1;

            var search = new SearchBuilder<string, int?>(controller, null, folder, 99);
            search.Completed += (s, index) => completedWith = index;

            Assert.Null(await search.Run());
            // Null here rather than -1 shows Completed fired and carried the null result.
            Assert.Null(completedWith);
            Assert.Equal(new[] { 0, 1, 2 }, controller.DownloadedPages);
        }

        [Fact]
        public async Task SearchBuilder_CountStillUnknownAfterTheFirstPage_GivesNullAndStillCompletes()
        {
            // With no server ids PageController cancels on the first page without setting a count,
            // so the folder never becomes initialized.
            var folder = new PagedFolder(ids: null, perPage: 2);
            var controller = PageController.Create(folder);
            var completed = false;

            var search = new SearchBuilder<string, int?>(controller, null, folder, 11);
            search.Completed += (s, index) => completed = true;

            Assert.Null(await search.Run());
            Assert.True(completed);
        }

        // Job: run an action over every order of a folder (ship, print, export the whole folder).
        [Fact]
        public async Task ForEachOrderBuilder_RunsTheActionOnceForEveryOrder_NeverMoreAtOnceThanTheThrottle()
        {
            // Six orders with a throttle of two; OrderTable's 10 ms delay lets loads overlap, so
            // MostAtOnce shows what the throttle let through.
            var orders = Enumerable.Range(0, 6).Select(i => NewOrder()).ToArray();
            var controller = OrderTable.Create(orders);
            var done = new ConcurrentBag<int>();

            await new ForEachOrderBuilder(controller, null, OrderFolder.Create(orders.Length))
                .Throttle(2)
                .SetAction((index, order, cancel) =>
                {
                    // The row index given to the action picks out the same order object OrderTable
                    // returned for that row.
                    Assert.Same(orders[index], order);
                    done.Add(index);
                })
                .Run();

            // Sorting removes the run order, which varies, and checks that each row ran exactly
            // once.
            Assert.Equal(Enumerable.Range(0, 6), done.OrderBy(i => i));
            Assert.InRange(controller.MostAtOnce, 1, 2);
        }

        /// <summary>
        /// A limit of 0 runs all six orders, so zero acts as no limit.
        /// </summary>
        [Theory]
        [InlineData(3, 3)]
        [InlineData(0, 6)]
        public async Task ForEachOrderBuilder_WithALimit_RunsTheActionOnThatManyOrders(int limit, int expected)
        {
            var orders = Enumerable.Range(0, 6).Select(i => NewOrder()).ToArray();
            var count = 0;

            await new ForEachOrderBuilder(OrderTable.Create(orders), null, OrderFolder.Create(orders.Length))
                .SetLimit(limit)
                .SetAction((index, order, cancel) => Interlocked.Increment(ref count))
                .Run();

            Assert.Equal(expected, count);
        }

        [Fact]
        public async Task ForEachOrderBuilder_UnmatchedRowsFail_AndAnOrderAtTwoRowsRunsOnce()
        {
            var first = NewOrder();
            // The first order appears at rows 0 and 2, and the folder marks row 1 as failing its
            // filter.
            var orders = new[] { first, NewOrder(), first, NewOrder() };
            var folder = OrderFolder.Create(orders.Length, unmatched: 1);
            var done = new ConcurrentBag<int>();
            var failed = new ConcurrentBag<int>();

            await new ForEachOrderBuilder(OrderTable.Create(orders), null, folder)
                .Throttle(1)
                .SetAction((index, order, cancel) => done.Add(index))
                .SetFailedAction((index, order) => failed.Add(index))
                .Run();

            // Row 1 reaches only the failed action, and row 2 is skipped because its order already
            // ran at row 0.
            Assert.Equal(new[] { 0, 3 }, done.OrderBy(i => i));
            Assert.Equal(new[] { 1 }, failed);
        }

        [Fact]
        public async Task ForEachOrderBuilder_CancelledByTheAction_StartsNoFurtherOrders()
        {
            var orders = Enumerable.Range(0, 4).Select(i => NewOrder()).ToArray();
            var done = new ConcurrentBag<int>();
            var completed = false;

            var builder = new ForEachOrderBuilder(OrderTable.Create(orders), null, OrderFolder.Create(orders.Length))
                .Throttle(1)
                .SetAction((index, order, cancel) =>
                {
                    done.Add(index);
                    // Cancelling on the first order, one order at a time, leaves every later row
                    // unstarted; the builder still raises Completed.
                    cancel.Cancel();
                });
            builder.Completed += () => completed = true;
            await builder.Run();

            Assert.Equal(new[] { 0 }, done);
            Assert.True(completed);
        }

        /// <summary>
        /// A null limit loads all ten orders; a limit of 3 loads three.
        /// </summary>
        [Theory]
        [InlineData(null, 10)]
        [InlineData(3, 3)]
        public async Task DownloadAllOrdersBuilder_LoadsEveryOrderOrTheLimit_NeverMoreAtOnceThanTheThrottle(int? limit, int expected)
        {
            var orders = Enumerable.Range(0, 10).Select(i => NewOrder()).ToArray();
            var controller = OrderTable.Create(orders);
            var loaded = 0;

            await new DownloadAllOrdersBuilder(controller, null, OrderFolder.Create(orders.Length))
                .AssignOrderLoadedEventHandler(s => Interlocked.Increment(ref loaded))
                .Throttle(2)
                .SetLimit(limit)
                .Run();

            // Row 0 is read once more first, to learn the folder's size.
            Assert.Equal(expected + 1, controller.Loads);
            // OrderLoaded fires for that extra read of row 0 too, so this count is also one above
            // the orders asked for.
            Assert.Equal(expected + 1, loaded);
            Assert.InRange(controller.MostAtOnce, 1, 2);
        }

        private static Order NewOrder()
        {
            // No constructor runs, so the order is an empty object; the builders only pass it
            // along and the tests compare it by reference.
            return (Order)RuntimeHelpers.GetUninitializedObject(typeof(Order));
        }

        /// <summary>
        /// A folder kept as the compact folders keep theirs: a count learnt from the first page
        /// downloaded, and the ids put in by page and row.
        /// </summary>
        private sealed class PagedFolder : ICompactFolder<string>
        {
            /// <summary>
            /// Maps a content index (page times page size plus row) to its id; an index with no key
            /// is a row not loaded yet.
            /// </summary>
            private readonly Dictionary<int, long> _slots = new Dictionary<int, long>();

            public PagedFolder(long[] ids, int perPage)
            {
                ServerIds = ids;
                MaximumItemsPerPage = perPage;
            }

            /// <summary>
            /// All the folder's ids on the service; null when the service gives no page.
            /// </summary>
            public long[] ServerIds { get; }

            public string Title => "Search";

            public IFolderFilter<string> Filter { get; } = new FolderFilter<string, NativeFilter<string>, ReadyCloudFilter>();

            public bool CustomContent => false;

            public bool BrokenContent => false;

            public int MaximumItemsPerPage { get; }

            /// <summary>
            /// Null until the first SetItems or SetItemsCount, and IsInitialized reports exactly
            /// that.
            /// </summary>
            public int? ItemsCount { get; private set; }

            public bool IsInitialized => ItemsCount.HasValue;

            public DateTime? LastLoadedAt { set { } }

            public void SetItemsCount(int? value) => ItemsCount = value;

            public void SetItems(int fullCount, Action<ICompactFolder<string>> setItemsAction)
            {
                // The count is set before the ids go in, so it is known from the first page
                // filled.
                SetItemsCount(fullCount);
                setItemsAction(this);
            }

            /// <summary>
            /// Integer division: at two per page, index 5 is on page 2.
            /// </summary>
            public int ToPageIndex(int index) => index / MaximumItemsPerPage;

            /// <summary>
            /// The last page may be short: 5 items at two per page give page 2 a size of min(2, 5 -
            /// 4) = 1. An unknown count reads as 0, so no page has a positive size.
            /// </summary>
            public int GetPageSize(int pageIndex) => Math.Min(MaximumItemsPerPage, ItemsCount.GetValueOrDefault() - pageIndex * MaximumItemsPerPage);

            public void PutItem(int pageIndex, int rowIndex, long id) => PutItem(pageIndex * MaximumItemsPerPage + rowIndex, id);

            public void PutLockedItem(int pageIndex, int rowIndex) => PutItem(pageIndex, rowIndex, -27);

            public void PutItem(int contentIndex, long id) => _slots[contentIndex] = id;

            /// <summary>
            /// Scans every slot and gives the first index holding the id, or null when none does.
            /// </summary>
            public int? GetContentIndex(long id) => _slots.Where(p => p.Value == id).Select(p => (int?)p.Key).FirstOrDefault();

            /// <summary>
            /// Lists the pages with at least one empty slot below the count: with 8 items, two per
            /// page and page 0 filled, indexes 2 to 7 are empty, giving pages 1, 2 and 3. An
            /// unknown count gives no pages. ToList fixes the answer when it is called, so slots
            /// filled later do not change a list already handed out.
            /// </summary>
            public IEnumerable<int> GetDirtyPages() => Enumerable.Range(0, ItemsCount.GetValueOrDefault())
                .Where(index => !_slots.ContainsKey(index))
                .Select(ToPageIndex)
                .Distinct()
                .ToList();

            /// <summary>
            /// These members throw NotSupportedException, so any call to them fails the test.
            /// </summary>
            public CompactFolderItem GetContent(int index) => throw new NotSupportedException();

            public bool IsUpToDate(bool active) => throw new NotSupportedException();

            public bool IsContentMatched(int index) => throw new NotSupportedException();

            public int GetContentIndexByUIIndex(int uiIndex) => throw new NotSupportedException();

            public void RemoveNotFoundItems() => throw new NotSupportedException();

            public void MarkContentBroken(string reason) => throw new NotSupportedException();

            public void LoadCustomContent() => throw new NotSupportedException();
        }

        /// <summary>
        /// Pages in the folder's ids as the table controller does: page by page until cancelled,
        /// telling PageDownloaded the ids of each page. (The controller's own paging converts the
        /// engine's page through UtilsHelper, which does not load without WPF.)
        /// </summary>
        private sealed class PageController : CompactTableController<string>
        {
            /// <summary>
            /// Source of the server ids; LoadPagesAsync writes into whichever folder it is passed
            /// but reads the ids from this one.
            /// </summary>
            private PagedFolder _folder;

            public List<int> DownloadedPages { get; private set; }

            public static PageController Create(PagedFolder folder)
            {
                // No constructor runs, so only the two fields set here hold values.
                var controller = (PageController)RuntimeHelpers.GetUninitializedObject(typeof(PageController));
                controller._folder = folder;
                controller.DownloadedPages = new List<int>();
                return controller;
            }

            public override Task LoadPagesAsync(ICompactFolder<string> folder, IEnumerable<int> pageIndexes, bool fullContent, byte retries,
                CancellationTokenSource cancelSource)
            {
                // A field-like event can be raised only inside the class that declares it, so the
                // delegate is read from the compiler-made backing field, which shares the event's
                // name, and invoked directly.
                var pageDownloaded = (PageDownloadedEventHandler)typeof(CompactTableController<string>)
                    .GetField(nameof(PageDownloaded), BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(this);
                foreach (var pageIndex in pageIndexes)
                {
                    // Checked before each page, so a caller that cancels stops the loop at the
                    // next page.
                    if (cancelSource?.IsCancellationRequested == true)
                    {
                        break;
                    }

                    // Recorded before the data check, so a page asked for while the service gives
                    // nothing is still listed.
                    DownloadedPages.Add(pageIndex);
                    if (_folder.ServerIds == null)
                    {
                        // With no server data, cancel and stop, leaving the folder's count unset.
                        cancelSource?.Cancel();
                        break;
                    }

                    // The page's slice of the array: page 1 at two per page takes the ids at
                    // positions 2 and 3.
                    var ids = _folder.ServerIds.Skip(pageIndex * folder.MaximumItemsPerPage).Take(folder.MaximumItemsPerPage).ToList();
                    folder.SetItems(_folder.ServerIds.Length, f =>
                    {
                        for (var row = 0; row < ids.Count; row++)
                        {
                            f.PutItem(pageIndex, row, ids[row]);
                        }
                    });
                    // Raised only after the folder holds the page's ids, so handlers can already
                    // find them there.
                    pageDownloaded?.Invoke(this, ids);
                }
                // All the work above runs synchronously; the returned task is already complete.
                return Task.CompletedTask;
            }

            protected override Task<ReadyCloudPage> DownloadEntityPageAsync(int pageNum, int limit, IReadOnlyDictionary<string, string> filters,
                string orderBy, bool fullContent, byte retries, CancellationTokenSource cancelSource) => throw new NotSupportedException();

            protected override Task<string> GetEntityAsync(long id, byte retries, CancellationTokenSource cancelSource) => throw new NotSupportedException();
        }

        /// <summary>
        /// Gives the order at a row a moment later, counting the loads and how many run at once.
        /// </summary>
        private sealed class OrderTable : OrdersTableController
        {
            private Order[] _orders;
            /// <summary>
            /// Loads in flight right now; _mostAtOnce keeps their peak and _loads the total.
            /// </summary>
            private int _running;
            private int _mostAtOnce;
            private int _loads;

            public int MostAtOnce => _mostAtOnce;

            public int Loads => _loads;

            public static OrderTable Create(Order[] orders)
            {
                var controller = (OrderTable)RuntimeHelpers.GetUninitializedObject(typeof(OrderTable));
                controller._orders = orders;
                return controller;
            }

            public override async Task<Order> GetEntityByIndexAsync(ICompactFolder<Order> folder, int index, byte retries, CancellationTokenSource cancelSource)
            {
                Interlocked.Increment(ref _loads);
                // Counts this load first, then records how many are running including it.
                var running = Interlocked.Increment(ref _running);
                InterlockedMax(ref _mostAtOnce, running);
                // The delay keeps each load in flight long enough for parallel calls to overlap,
                // which is what lets MostAtOnce exceed 1.
                await Task.Delay(10);
                Interlocked.Decrement(ref _running);
                // The order comes from the array by row, whatever folder is passed.
                return _orders[index];
            }

            private static void InterlockedMax(ref int target, int value)
            {
                int current;
                // Raises target to value only when value is larger, retrying if another thread
                // changed target between the read and the swap: target 1 with value 2 writes 2,
                // while target already 2 is left alone.
                while (value > (current = Volatile.Read(ref target)) && Interlocked.CompareExchange(ref target, value, current) != current)
                {
                }
            }
        }

        /// <summary>
        /// An order folder whose size is known; every row matches its filter but the one given.
        /// </summary>
        private sealed class OrderFolder : CompactOrderFolder
        {
            private int _count;
            /// <summary>
            /// Defaults to -1, which no row has, so then every row matches.
            /// </summary>
            private int _unmatched;

            public static OrderFolder Create(int count, int unmatched = -1)
            {
                var folder = (OrderFolder)RuntimeHelpers.GetUninitializedObject(typeof(OrderFolder));
                folder._count = count;
                folder._unmatched = unmatched;
                return folder;
            }

            public override string Title => "Orders";

            public override int? ItemsCount => _count;

            public override bool IsContentMatched(int index) => index != _unmatched;

            public override int? GetContentIndex(long id) => null;
        }
    }
}
