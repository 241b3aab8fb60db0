/*
 * Tests the report view models: the selection range is offered only while the owner has a
 * selection, and packing slips take base folders from the owner's folder list minus some kinds.
 * Report folders build their date and view filters. The handlers a report's constructor subscribes
 * are called directly through Call, and small test types supply the owner and an inclusive date
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Folders;
using ReadyShipper.Printing;
using ReadyShipper.ViewModels.Folders;
using ReadyShipper.ViewModels.Folders.Reports;
using ReadyShipper.ViewModels.Reports;
using Xunit;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    public class ReportRangeTests
    {
        [Fact]
        public void SelectionRange_OfferedOnlyWhileTheOwnerHasASelection()
        {
            var owner = new Owner();
            var none = Bare<RangeTypeItem>(("<Type>k__BackingField", ReportRangeType.None));
            var selection = Bare<RangeTypeItem>(("<Type>k__BackingField", ReportRangeType.Selection));
            var recent = Bare<RangeTypeItem>(("<Type>k__BackingField", ReportRangeType.Recent));
            // The Selection item is kept apart from RangeTypes, which starts as None and Recent;
            // the owner's change handler adds and removes it.
            var report = Bare<PickReportViewModel>(("_owner", owner), ("_selectionRangeTypeItem", selection),
                ("<RangeTypes>k__BackingField", new ObservableCollection<RangeTypeItem> { none, recent }));

            // A second call with a selection must not add the item twice, and it sits after None.
            owner.Select(report, true);
            owner.Select(report, true);
            var offered = report.RangeTypes.Select(r => r.Type).ToList();
            // Losing the selection while it is chosen removes the item and resets the range to
            // None.
            report.RangeType = ReportRangeType.Selection;
            owner.Select(report, false);

            Assert.Equal(new[] { ReportRangeType.None, ReportRangeType.Selection, ReportRangeType.Recent }, offered);
            Assert.Equal(new[] { ReportRangeType.None, ReportRangeType.Recent }, report.RangeTypes.Select(r => r.Type));
            Assert.Equal(ReportRangeType.None, report.RangeType);
        }

        private class Owner : IReportOwner
        {
            /// <summary>
            /// Nothing subscribes, because Select calls the report's handler itself.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { }
                remove { }
            }

            public PrintWorker PrintWorker => null;
            public ObservableCollection<CompactOrderFolder> Folders => null;
            public bool HasAnySelection { get; private set; }
            public string SelectionFolderName => null;
            public string DateRangeDisplayName => null;

            // The report's constructor subscribes this handler to the owner's changes.
            public void Select(ReportViewModel report, bool hasSelection)
            {
                HasAnySelection = hasSelection;
                // Runs the report's Owner_PropertyChanged by name with a HasAnySelection change,
                // as if the event had fired.
                Call(report, "Owner_PropertyChanged", this, new PropertyChangedEventArgs(nameof(HasAnySelection)));
            }
        }
    }

    public class PackingSlipBaseFolderTests
    {
        [Fact]
        public void BaseFolders_FollowTheOrderFoldersExceptShippingGenieShippedAndCustomContent()
        {
            var report = Bare<PackingSlipReportViewModel>(("<BaseFolders>k__BackingField", new ObservableCollection<CompactOrderFolder>()));
            var folders = new ObservableCollection<CompactOrderFolder>();
            // The report's constructor subscribes this handler to the owner's folder list.
            folders.CollectionChanged += (sender, change) => Call(report, "Folders_CollectionChanged", sender, change);
            var inbox = Bare<InboxFolderViewModel>();
            var allOrders = Bare<AllOrdersFolderViewModel>();

            // The second, third and fourth folders are of the excluded kinds, and the inbox is
            // followed in and then out again, which leaves only All Orders.
            folders.Add(inbox);
            folders.Add(Bare<ShippingGenieFolderViewModel>());
            folders.Add(Bare<ShippedFolderViewModel>());
            folders.Add(Bare<LastImportedFolderViewModel>(("customContent", true)));
            folders.Add(allOrders);
            folders.Remove(inbox);

            Assert.Equal(new CompactOrderFolder[] { allOrders }, report.BaseFolders);
        }
    }

    /// <summary>
    /// The report folders' queries: ReportViewModel.ApplyOptions puts the Default range into the
    /// folder, the packing slip's folder-based ranges copy the base folder's filters into it.
    /// </summary>
    public class ReportFolderQueryTests
    {
        /// <summary>
        /// Start is a local midnight and End the last second of the day three days later.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 3, 2);
        private static readonly DateTime End = new DateTime(2024, 3, 5, 23, 59, 59);

        // Job: a Shipped Manifest over a date range lists the orders shipped in it.
        [Fact]
        public void ShipManifest_DateRange_IsOfTheShipDate()
        {
            var folder = Bare<ShipManifestFolderViewModel>(("<Filter>k__BackingField", NewFilter()));

            folder.ApplyDateRange(Start, End);

            // Shipped Manifest filters on shipped_at, using UTC text of the local bounds.
            Assert.Equal(new Dictionary<string, string> { ["shipped_at__gte"] = Utc(Start), ["shipped_at__lte"] = Utc(End) }, folder.Filter.RC.Filters);
        }

        // Job: packing slips of an Order View, then over a date range, then of an Order View again.
        [Fact]
        public void PackingSlip_EachRunKeepsNoFilterOfTheRunBefore()
        {
            var folder = Bare<PackingSlipFolderViewModel>(("<Filter>k__BackingField", NewFilter()), ("_appliedKeys", new HashSet<string>()));
            var view = Bare<InboxFolderViewModel>(("<Filter>k__BackingField", NewFilter()));
            view.Filter.RC.Put("status", "open");

            folder.ApplyFilters(new List<CompactOrderFolder> { view });
            folder.ApplyDateRange(Start, End);
            // Copied because the next ApplyFilters rewrites the folder's filter.
            var dated = new Dictionary<string, string>(folder.Filter.RC.Filters);
            folder.ApplyFilters(new List<CompactOrderFolder> { view });

            // The date run dropped the view's status key and used order-date keys; the view run
            // after it dropped the date keys again.
            Assert.Equal(new Dictionary<string, string> { ["ordered_at__gte"] = Utc(Start), ["ordered_at__lte"] = Utc(End) }, dated);
            Assert.Equal(new Dictionary<string, string> { ["status"] = "open" }, folder.Filter.RC.Filters);
        }

        // Job: a report of the selected orders keeps those in its date range, the whole end day
        // included, and ignores the dates while the range is switched off.
        [Theory]
        [InlineData(false, "2024-01-10T09:00", true)]
        [InlineData(true, "2024-01-10T09:00", false)]
        [InlineData(true, "2024-03-05T14:00", true)]
        public void SelectionReport_KeepsTheOrdersOfItsDateRange(bool useDateRange, string ordered, bool included)
        {
            var cordageOrder = new com.nortetor.cordage.orders.Order();
            // Parsed as local time and stored as Unix milliseconds, which the filter turns back
            // into local time.
            cordageOrder.setOrderDate(new DateTimeOffset(DateTime.Parse(ordered)).ToUnixTimeMilliseconds());
            // _endDate is the end day's midnight, yet an order at 14:00 that day is kept, so
            // ShouldInclude widens the end to the whole day before filtering.
            var report = Bare<DatedPackingSlipReport>(("<Folder>k__BackingField", Bare<PackingSlipFolderViewModel>(("<Filter>k__BackingField", NewFilter()))),
                ("_useDateRange", useDateRange), ("_startDate", (DateTime?)Start), ("_endDate", (DateTime?)End.Date));

            // With the range off, the January order is kept even though it lies before Start.
            Assert.Equal(included, report.ShouldInclude(Bare<Order>(("_source", cordageOrder))));
        }

        // The report's own date filter converts through a WPF helper, so the same inclusive
        // comparison is made here.
        private class DatedPackingSlipReport : PackingSlipReportViewModel
        {
            public DatedPackingSlipReport() : base(null) { }

            /// <summary>
            /// Keeps the order when start &lt;= local order time &lt;= end, with both bounds
            /// inclusive.
            /// </summary>
            protected override DateRangeFilterMethod DateRangeFilter => (order, start, end) =>
                DateTimeOffset.FromUnixTimeMilliseconds(order.getOrderDate()).LocalDateTime >= start &&
                DateTimeOffset.FromUnixTimeMilliseconds(order.getOrderDate()).LocalDateTime <= end;
        }

        /// <summary>
        /// Each folder gets a new filter, so no test shares filter state.
        /// </summary>
        private static FolderFilter<Order, NativeFilter<Order>, ReadyCloudOrderFilter> NewFilter()
        {
            return new FolderFilter<Order, NativeFilter<Order>, ReadyCloudOrderFilter>();
        }

        /// <summary>
        /// At UTC+2 a local midnight becomes 22:00:00Z of the day before, so the expected keys
        /// follow the machine's zone.
        /// </summary>
        private static string Utc(DateTime local)
        {
            return local.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
        }
    }
}
