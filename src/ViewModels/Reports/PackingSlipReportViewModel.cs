/*
 * Drives the packing slip report screen. User choices (totals, prices, sort field and direction,
 * source limit, base folder) are bindable properties that raise change events for themselves and
 * for their derived flags. ApplyOptions hands the chosen base folder, plus a recent-orders folder
 * in the Recent range, to the report folder's filters. RenderReport then passes the targets to the
 * Jinja-based packing slip renderer. For the Recent range a bookmark per base folder (the last
 * order's ordered-at string and id) is loaded from settings whenever SelectedBaseFolder changes,
 * saved after each render and cleared by Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using java.nio.file;
using com.hubspot.jinjava.interpret;
using ReadyShipper.Model.Folders;
using ReadyShipper.ViewModels.Folders;
using ReadyShipper.Windows.Main;
using ReadyShipper.ViewModels.Folders.Reports;
using com.nortetor.cordage.plugins.modules.reports.packingslip;
using com.nortetor.cordage.printing;
using ReadyShipper.Enumerators;
using com.nortetor.cordage.orders;
using ReadyShipper.Cordage.Settings;
using com.nortetor.cordage.config.reports;
using com.nortetor.cordage.readycloud.parsers;
using ReadyShipper.Cordage;
using FolderDetails = com.nortetor.cordage.config.reports.FolderDetails;

namespace ReadyShipper.ViewModels.Reports
{
    public class PackingSlipReportViewModel : ReportViewModel, IRecentOrdersSupport
    {
        public override string Name { get { return "Packing Slip Report"; } }

        public override string FormName { get { return "Packing Slip Report"; } }

        private string _lastOrderedAtString;
        private long? _lastId;
        private bool _includeTotals = true;

        /// <summary>
        /// Pairs each sort type with the name its getDisplayName returns, giving a bindable list of
        /// sort choices.
        /// </summary>
        public List<KeyValuePair<PackingSlipReportSortType, string>> SortTypes { get; } = new List<KeyValuePair<PackingSlipReportSortType, string>>
        {
            UtilsHelper.GenerateKeyValuePair(PackingSlipReportSortType.NONE, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PackingSlipReportSortType.SKU, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PackingSlipReportSortType.LOCATION, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PackingSlipReportSortType.DESCRIPTION, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PackingSlipReportSortType.QUANTITY, k => k.getDisplayName())
        };

        /// <summary>
        /// The bool key is the value stored in ReverseSortDirection, so choosing Descending sets it
        /// to true.
        /// </summary>
        public List<KeyValuePair<bool, string>> SortDirections { get; } = new List<KeyValuePair<bool, string>>
        {
            new KeyValuePair<bool, string>(false, "Ascending"),
            new KeyValuePair<bool, string>(true, "Descending")
        };

        public ObservableCollection<CompactOrderFolder> BaseFolders { get; } = new ObservableCollection<CompactOrderFolder>();

        /// <summary>
        /// The key 0 labelled None sets SourceLimit to 0, which the IRecentOrdersSupport view
        /// reports as null; every other key passes through unchanged, e.g. 200 stays 200.
        /// </summary>
        public ObservableCollection<KeyValuePair<int?, string>> SourceLimits { get; } = new ObservableCollection<KeyValuePair<int?, string>>
        {
            new KeyValuePair<int?, string>(0, "None"),
            new KeyValuePair<int?, string>(10, "10"),
            new KeyValuePair<int?, string>(100, "100"),
            new KeyValuePair<int?, string>(200, "200"),
            new KeyValuePair<int?, string>(400, "400"),
            new KeyValuePair<int?, string>(600, "600")
        };

        /// <summary>
        /// Created once per view model; ReportFolder casts it back so ApplyOptions can call the
        /// packing slip folder's ApplyFilters.
        /// </summary>
        public override CompactOrderFolder Folder { get; } = new PackingSlipFolderViewModel();
        public PackingSlipFolderViewModel ReportFolder { get { return (PackingSlipFolderViewModel)Folder; } }
         protected override Func<Model.Order, bool> Filter
        {
            // Accepts every order, so this filter excludes nothing.
            get { return _ => true; }
        }

        /// <summary>
        /// Writes the chosen date into the order's packing slip create date field.
        /// </summary>
        protected override ChangeCreateDateFieldMethod ChangeCreateDateField { get; } = (c, d) => c.setPackingSlipCreateDate(d);

        public bool IncludeTotals
        {
            get { return _includeTotals; }
            set
            {
                if (_includeTotals == value) return;
                _includeTotals = value;
                OnPropertyChanged(nameof(IsIncludeTotalsSet));
                OnPropertyChanged(nameof(IncludeTotals));
            }
        }

        /// <summary>
        /// Each IsXSet flag is true when its option differs from its starting value; totals start
        /// on, so this is the inverse of IncludeTotals.
        /// </summary>
        public bool IsIncludeTotalsSet => !IncludeTotals;

        private bool _enablePrices;

        public bool EnablePrices
        {
            get { return _enablePrices; }
            set
            {
                if (_enablePrices == value) return;
                _enablePrices = value;
                OnPropertyChanged(nameof(IsEnablePricesSet));
                OnPropertyChanged(nameof(EnablePrices));
            }
        }

        public bool IsEnablePricesSet => EnablePrices;

        private PackingSlipReportSortType _selectedSortType;

        public PackingSlipReportSortType SelectedSortType
        {
            get { return _selectedSortType; }
            set
            {
                // Equals(a, b) is used because the sort type is compared as an object and may be
                // null, as the fallback in RenderReport allows.
                if (Equals(_selectedSortType, value)) return;
                _selectedSortType = value;
                OnPropertyChanged(nameof(IsSelectedSortTypeSet));
                OnPropertyChanged(nameof(SelectedSortType));
            }
        }

        public bool IsSelectedSortTypeSet => SelectedSortType != PackingSlipReportSortType.NONE;

        private bool _reverseSortDirection;

        public bool ReverseSortDirection
        {
            get { return _reverseSortDirection; }
            set
            {
                if (_reverseSortDirection == value) return;
                _reverseSortDirection = value;
                OnPropertyChanged(nameof(IsReverseSortDirectionSet));
                OnPropertyChanged(nameof(ReverseSortDirection));
            }
        }

        public bool IsReverseSortDirectionSet => ReverseSortDirection;

        public override bool IsExportAsCsvSupported => false;

        private CompactOrderFolder _selectedBaseFolder;

        public CompactOrderFolder SelectedBaseFolder
        {
            get { return _selectedBaseFolder; }
            set
            {
                if (Equals(_selectedBaseFolder, value)) return;
                _selectedBaseFolder = value;
                OnPropertyChanged(nameof(IsSelectedBaseFolderSet));
                // IsNextReportAvailable depends on SelectedBaseFolder, so it is raised here too;
                // the bookmark itself is reloaded by the PropertyChanged handler when
                // SelectedBaseFolder fires.
                OnPropertyChanged(nameof(IsNextReportAvailable));
                OnPropertyChanged(nameof(SelectedBaseFolder));
            }
        }

        public bool IsSelectedBaseFolderSet => SelectedBaseFolder != null;

        private int _sourceLimit;

        public int SourceLimit
        {
            get { return _sourceLimit; }
            set
            {
                if (_sourceLimit == value) return;
                _sourceLimit = value;
                OnPropertyChanged(nameof(IsSourceLimitSet));
                // Also raises the explicit interface property name, so listeners bound through
                // IRecentOrdersSupport see the change.
                OnPropertyChanged("ReadyShipper.ViewModels.Reports.IRecentOrdersSupport.SourceLimit");
                OnPropertyChanged(nameof(SourceLimit));
            }
        }

        public bool IsSourceLimitSet => SourceLimit != 0;

        /// <summary>
        /// Any value of 0 or less maps to null; e.g. 100 yields 100 and 0 yields null.
        /// </summary>
        int? IRecentOrdersSupport.SourceLimit => SourceLimit > 0 ? (int?)SourceLimit : null;

        public long? LastId => _lastId;

        public bool IsLastIdSet => _lastId.HasValue;

        /// <summary>
        /// Parses the stored ordered-at string and formats it with the default ToString; null when
        /// no bookmark is stored.
        /// </summary>
        public string LastOrderedAtDisplayValue => !string.IsNullOrWhiteSpace(_lastOrderedAtString)
            ? GeneralJsonParser.parseDateTime(_lastOrderedAtString).ToNativeNullableDateTime().ToString()
            : null;

        public override bool IsCreateDateFieldSupported => true;

        /// <summary>
        /// A follow-on report is offered only in the Recent range, with a base folder chosen and a
        /// bookmark stored; Reset does nothing unless this is true.
        /// </summary>
        public override bool IsNextReportAvailable => RangeType == ReportRangeType.Recent &&
            SelectedBaseFolder != null && !string.IsNullOrWhiteSpace(_lastOrderedAtString);

        public override bool IsSkippingAlreadyAssignedTags
        {
            // Backed by the shared settings instance, so the value is not held per view model.
            get => Settings7.Instance.PackingSlipReport.IsSkippingWithTags;
            set => Settings7.Instance.PackingSlipReport.IsSkippingWithTags = value;
        }

        public PackingSlipReportViewModel(IReportOwner owner) : base(owner)
        {
            // Seeds BaseFolders from the owner's current folders before subscribing to later
            // changes.
            ResetBaseFoldersTo(owner.Folders);
            Tags.ResetToIfNeeded(Settings7.Instance.PackingSlipReport.Tags);
            RangeTypes.Add(new RangeTypeItem(ReportRangeType.BaseFolder));
            RangeTypes.Add(new RangeTypeItem(ReportRangeType.Recent));
            // Set through the properties so their change notifications fire.
            SelectedSortType = PackingSlipReportSortType.NONE;
            ReverseSortDirection = false;

            owner.Folders.CollectionChanged += Folders_CollectionChanged;
            // The view model listens to its own events to react to RangeType and
            // SelectedBaseFolder changes.
            PropertyChanged += PackingSlipReportViewModel_PropertyChanged;
        }

        protected override void SaveTags(List<string> tags)
        {
            Settings7.Instance.PackingSlipReport.Tags = tags;
        }

        private void PackingSlipReportViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // RangeType is part of IsNextReportAvailable, so a range change re-raises it.
            if (e.PropertyName == nameof(RangeType))
                OnPropertyChanged(nameof(IsNextReportAvailable));

            if (e.PropertyName == nameof(SelectedBaseFolder))
            {
                // Loads the bookmark stored under the folder's key, using the empty key when no
                // folder is selected; with no stored details both fields become null.
                var folderDetails = Settings7.Instance.GetPackingSlipReportStates(SelectedBaseFolder?.BuildKey() ?? string.Empty);
                _lastOrderedAtString = folderDetails?.getLastOrderedAtString();
                _lastId = folderDetails?.getLastId().ToNative();
                RefreshStates();
            }
        }

        private void ResetBaseFoldersTo(IEnumerable<CompactOrderFolder> folders)
        {
            foreach (var folder in folders)
            {
                // The same exclusion rule is applied to added items in Folders_CollectionChanged.
                if (folder.CustomContent || folder is ShippingGenieFolderViewModel || folder is ShippedFolderViewModel) continue;
                BaseFolders.Add(folder);
            }
        }

        /// <summary>
        /// Removes old items and adds new ones that pass the same filter as ResetBaseFoldersTo.
        /// </summary>
        private void Folders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (e.OldItems ?? new List<CompactOrderFolder>()).Cast<CompactOrderFolder>().ToList().ForEach(x => BaseFolders.Remove(x));
            (e.NewItems ?? new List<CompactOrderFolder>()).Cast<CompactOrderFolder>().Where(x =>
                !x.CustomContent && !(x is ShippingGenieFolderViewModel) && !(x is ShippedFolderViewModel)
            ).ToList().ForEach(x => BaseFolders.Add(x));
            // A Reset event carries no item lists, so the filtered folders are re-added from the
            // sender collection.
            if (e.Action != NotifyCollectionChangedAction.Reset) return;
            ResetBaseFoldersTo(sender as IEnumerable<CompactOrderFolder> ?? new List<CompactOrderFolder>());
        }

        public override void RenderReport()
        {
            var printingFormPath = ValidatePrintingFormPath();
            // A blank path from ValidatePrintingFormPath stops rendering before anything is
            // written.
            if (string.IsNullOrWhiteSpace(printingFormPath)) return;
            try
            {
                var reportPath = PreparePath("packing-slip-report");
                // The renderer receives the negation of EnablePrices, and a null sort type falls
                // back to NONE.
                LastHtmlReport = JinjaHtmlForm.Reports.renderPackingSlipReport(Paths.get(printingFormPath), Paths.get(reportPath), UtilsHelper.ToJavaList(Targets),
                    IncludeTotals, !EnablePrices, SelectedSortType ?? PackingSlipReportSortType.NONE, ReverseSortDirection);
                // The last target becomes the new bookmark, so the next Recent run's folder
                // receives this ordered-at string.
                var lastTargetOrder = Targets.LastOrDefault();
                if (RangeType == ReportRangeType.Recent && lastTargetOrder != null)
                {
                    _lastOrderedAtString = lastTargetOrder.getOrderedAtString().toString();
                    _lastId = lastTargetOrder.getReadyCloudIdLong();
                    // Saved under the same folder key that the PropertyChanged handler reads.
                    Settings7.Instance.SetPackingSlipReportStates(SelectedBaseFolder?.BuildKey() ?? string.Empty, _lastOrderedAtString, _lastId);
                    RefreshStates();
                }

                // These run only after a successful render; any exception skips them.
                LoadLastReport();
                HandleProcessedOrders();
            }
            catch (Exception e)
            {
                // Only template syntax errors add their own message to the user-facing text; the
                // full exception is still logged.
                var message = $"Failed to render report. {(e is TemplateSyntaxException ? e.Message : string.Empty)}";
                MainWindow.AddErrorLogWithDispatcher(message);
                e.Log(message);
            }
        }

        protected override void ExportReportAsCsv(List<Order> orders, string selectedFile)
        {
            // Matches IsExportAsCsvSupported being false; any call throws.
            throw new NotImplementedException("It's not supported.");
        }

        public override void ApplyOptions()
        {
            base.ApplyOptions();
            // Other range types keep only the base class options.
            if (RangeType != ReportRangeType.BaseFolder && RangeType != ReportRangeType.Recent) return;
            var folders = new List<CompactOrderFolder>();
            if (SelectedBaseFolder != null)
                folders.Add(SelectedBaseFolder);
            // For Recent, a folder carrying the bookmark string is added next to the base folder;
            // with no bookmark the string is null.
            if (RangeType == ReportRangeType.Recent)
            {
                var folder = new RecentOrdersFolderViewModel { LastOrderedAtString = _lastOrderedAtString };
                folders.Add(folder);
            }

            ReportFolder.ApplyFilters(folders);
        }

        public override void Reset()
        {
            if (!IsNextReportAvailable)
                return;

            _lastOrderedAtString = null;
            _lastId = null;
            
            // Clears the stored bookmark under the current folder key so the saved state matches
            // the cleared fields.
            Settings7.Instance.SetPackingSlipReportStates(SelectedBaseFolder?.BuildKey() ?? string.Empty, null, null);
            RefreshStates();
        }

        /// <summary>
        /// Raises every property derived from the bookmark fields, which are set directly and so
        /// raise nothing themselves.
        /// </summary>
        public virtual void RefreshStates()
        {
            OnPropertyChanged(nameof(LastOrderedAtDisplayValue));
            OnPropertyChanged(nameof(LastId));
            OnPropertyChanged(nameof(IsNextReportAvailable));
        }

        public void Activated()
        {
            // Re-raising SelectedBaseFolder makes the PropertyChanged handler reload the bookmark
            // from settings.
            if (RangeType == ReportRangeType.Recent)
                OnPropertyChanged(nameof(SelectedBaseFolder));
        }
    }
}
