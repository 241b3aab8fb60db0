/*
 * Tests how an order date range chosen in the controller reaches a folder's query, how the
 * ReadyCloud filter raises its change and sorting events, how the native filter combines named
 * conditions, and how a loaded folder marks rows dirty and reports row moves when visibility
 * changes. The helpers at the end set backing fields by name through reflection, so renaming one
 * of those fields in the program makes these tests fail with MissingFieldException. Date bounds
 * are compared as the UTC text that Utc builds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ReadyShipper.Controllers;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Folders;
using Xunit;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    /// <summary>
    /// The folder filters, the order date range (OrderFoldersController.SetDateRange into the
    /// folder's query) and the folder's rows. The controller and folders derive from
    /// PropertyNotifier, whose constructor needs WPF: they are taken without running
    /// constructors, the folder given its filter.
    /// </summary>
    public class FolderFilterTests
    {
        /// <summary>
        /// Query keys for the lower and upper order date bounds, read back from
        /// folder.Filter.RC.Filters.
        /// </summary>
        private const string From = "ordered_at__gte";
        private const string To = "ordered_at__lte";

        // Job: the user picks a custom order date range for the folders.
        [Fact]
        public void SetDateRange_Custom_PutsWholeDaysIntoTheFolderQueryInUtc()
        {
            var folder = DatedFolder.Create();

            // Times of day are dropped: the start, 10:15 on 2 March, becomes 00:00:00, and the
            // end, 08:00 on 5 March, becomes 23:59:59, both turned from local time into UTC.
            Controller().SetDateRange(folder, DateRangeType.Custom, new DateTime(2024, 3, 2, 10, 15, 0), new DateTime(2024, 3, 5, 8, 0, 0));

            Assert.Equal(Utc(new DateTime(2024, 3, 2, 0, 0, 0)), folder.Filter.RC.Filters[From]);
            Assert.Equal(Utc(new DateTime(2024, 3, 5, 23, 59, 59)), folder.Filter.RC.Filters[To]);
        }

        [Fact]
        public void SetDateRange_Preset_StartsAtMidnightDaysAgoAndDropsAnEarlierEnd()
        {
            var folder = DatedFolder.Create();
            var controller = Controller();
            controller.SetDateRange(folder, DateRangeType.Custom, new DateTime(2024, 3, 2), new DateTime(2024, 3, 5));
            // Seven days ago is taken both before and after the call, so the check still holds if
            // the run crosses midnight and that day moves.
            var before = Utc(DateTime.Now.AddDays(-7).Date);

            controller.SetDateRange(folder, DateRangeType.Last7Days);

            Assert.Contains(folder.Filter.RC.Filters[From], new[] { before, Utc(DateTime.Now.AddDays(-7).Date) });
            // A preset has no end, so the upper bound left by the earlier custom range must be
            // gone.
            Assert.False(folder.Filter.RC.Filters.ContainsKey(To));
        }

        [Fact]
        public void SetDateRange_UnknownRangeType_ThrowsAndLeavesTheQuery_ButACustomContentFolderIsSkipped()
        {
            var folder = DatedFolder.Create();
            var custom = DatedFolder.Create(customContent: true);

            // The controller throws for a range type it has no case for, but returns without
            // touching a folder whose customContent is set.
            Assert.Throws<NotImplementedException>(() => Controller().SetDateRange(folder, (DateRangeType)99));
            Controller().SetDateRange(custom, (DateRangeType)99);

            // Both queries stay empty, so nothing is written before the throw.
            Assert.Empty(folder.Filter.RC.Filters);
            Assert.Empty(custom.Filter.RC.Filters);
        }

        [Fact]
        public void ReadyCloudFilter_ApplyChanges_RaisesFilterChangedOnceAndOnlyAfterAChange()
        {
            var filter = new ReadyCloudFilter();
            var raised = 0;
            filter.FilterChanged += (s, e) => raised++;

            // Three applies give two events: the first adds status and tag, the second repeats an
            // unchanged value and raises nothing, and the third removes tag by putting null.
            filter.Put("status", "open").Put("tag", "red").ApplyChanges();
            filter.Put("status", "open").ApplyChanges();
            filter.Put("tag", null).ApplyChanges();

            Assert.Equal(2, raised);
            Assert.Equal(new Dictionary<string, string> { ["status"] = "open" }, filter.Filters);
        }

        [Fact]
        public void ReadyCloudFilter_SearchText_TakesEffectAtOnceAndEmptyTextRemovesIt()
        {
            var filter = new ReadyCloudFilter();
            var raised = 0;
            filter.FilterChanged += (s, e) => raised++;

            // Unlike Put, setting Q takes effect at once: it adds the q key and raises
            // FilterChanged without ApplyChanges.
            filter.Q = "smith";
            Assert.Equal("smith", filter.Filters["q"]);

            // Empty text reads back as null and removes the q key, which counts as the second
            // change.
            filter.Q = "";

            Assert.Equal(2, raised);
            Assert.Null(filter.Q);
            Assert.Empty(filter.Filters);
        }

        [Fact]
        public void ReadyCloudFilter_Sorting_GivesTheOrderKeyWithAMinusWhenDescending()
        {
            var filter = new ReadyCloudFilter();
            var raised = 0;
            filter.SortingChanged += (s, e) => raised++;

            // The repeated call with the same key and direction raises nothing, so the three
            // events are the descending sort, the switch to ascending and RemoveSorting.
            filter.ApplySorting("ordered_at", true);
            filter.ApplySorting("ordered_at", true);
            Assert.Equal("-ordered_at", filter.OrderByKey);
            filter.ApplySorting("ordered_at", false);
            Assert.Equal("ordered_at", filter.OrderByKey);
            filter.RemoveSorting();

            Assert.Null(filter.OrderByKey);
            Assert.Equal(3, raised);
        }

        [Fact]
        public void NativeFilter_AppliesWhenEveryNamedConditionHolds_AndANullConditionRemovesIt()
        {
            var filter = new NativeFilter<int>();

            // All named conditions must hold. Putting null for even drops it, and putting positive
            // again replaces the old condition, so 7 passes and 4, which is not above 5, fails.
            filter.Put("positive", n => n > 0);
            filter.Put("even", n => n % 2 == 0);
            Assert.True(filter.IsApplied(4));
            Assert.False(filter.IsApplied(3));

            filter.Put("even", null);
            filter.Put("positive", n => n > 5);

            Assert.True(filter.IsApplied(7));
            Assert.False(filter.IsApplied(4));
        }

        // The rows of an order list: four loaded orders, all shown.
        [Fact]
        public void MarkUIContentAsDirty_ToARowPastTheLast_MarksEachSlotFromTheFirstRowOn()
        {
            // Four items with ids 0 to 3 in slots 0 to 3, and a count of four.
            var folder = DatedFolder.Loaded(4);

            // A start past the last row marks nothing. From row 1 on, every later slot is marked,
            // even though the end, 10, lies past the last row.
            folder.MarkUIContentAsDirty(5, 10);
            Assert.DoesNotContain(folder.GetContent(), item => item.IsDirty);

            folder.MarkUIContentAsDirty(1, 10);
            Assert.Equal(new[] { false, true, true, true }, folder.GetContent().Select(item => item.IsDirty));
        }

        [Fact]
        public void ChangeUIVisibility_MatchedOnceUnset_KeepsEachRowWhereItIs_AndHidingMovesTheLaterRowsUp()
        {
            var folder = DatedFolder.Loaded(4);
            var moves = new List<(int From, int To)>();
            folder.UIItemMoved += (sender, args) => moves.Add((args.OldUIIndex, args.NewUIIndex));

            // Row 1 is already shown, so showing it again moves nothing; hiding it moves rows 2
            // and 3 up by one each, reported as old and new UI indices.
            folder.ChangeUIVisibility(1, true);
            Assert.Empty(moves);

            folder.ChangeUIVisibility(1, false);
            Assert.Equal(new[] { (2, 1), (3, 2) }, moves);
        }

        private static OrderFoldersController Controller()
        {
            // A controller whose fields all keep their defaults, because no constructor runs.
            return (OrderFoldersController)RuntimeHelpers.GetUninitializedObject(typeof(OrderFoldersController));
        }

        private static string Utc(DateTime local)
        {
            // Builds the text the query is expected to hold: the local time in UTC, to whole
            // seconds, with a literal Z.
            return local.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
        }

        /// <summary>
        /// A concrete CompactOrderFolder for the tests, with a fixed Title.
        /// </summary>
        private sealed class DatedFolder : CompactOrderFolder
        {
            public static DatedFolder Create(bool customContent = false)
            {
                var folder = (DatedFolder)RuntimeHelpers.GetUninitializedObject(typeof(DatedFolder));
                // Filter is set through its backing field by name, as a folder filter over Order
                // with a NativeFilter part and a ReadyCloudOrderFilter part.
                SetField(folder, "<Filter>k__BackingField", new FolderFilter<Order, NativeFilter<Order>, ReadyCloudOrderFilter>());
                // When customContent is true, SetDateRange leaves the folder alone.
                SetField(folder, "customContent", customContent);
                return folder;
            }

            public static DatedFolder Loaded(int count)
            {
                var folder = Create();
                // Items are keyed by slot 0 to count-1, and each is a bare CompactFolderItem whose
                // Id is its index.
                SetField(folder, "_data", new ConcurrentDictionary<int, CompactFolderItem>(Enumerable.Range(0, count).ToDictionary(
                    index => index, index => Bare<CompactFolderItem>(("<Id>k__BackingField", (long)index)))));
                SetField(folder, "_itemsCount", (int?)count);
                return folder;
            }

            public override string Title => "Orders";

            private static void SetField(object target, string name, object value)
            {
                // Walks up from DatedFolder through its base classes, because DeclaredOnly finds a
                // field only on the type that declares it.
                for (var type = target.GetType(); type != null; type = type.BaseType)
                {
                    var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (field != null)
                    {
                        field.SetValue(target, value);
                        return;
                    }
                }
                // A field that was renamed or removed fails here by name, not later as a null.
                throw new MissingFieldException(name);
            }
        }
    }
}
