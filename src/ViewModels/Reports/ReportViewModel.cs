/*
 * Base for report view models: it holds the orders a report runs on, the tag, date and range
 * options the user sets, and the browser that shows the rendered HTML. A caller passes orders to
 * UseOrders, calls ApplyOptions to push the tag filter and date range to the folder, then calls
 * RenderReport, which subclasses implement. After rendering, LoadLastReport shows the file and
 * HandleProcessedOrders stamps the chosen tags on each target. Printing and PDF export send the
 * browser's content through the owner's PrintWorker and require a rendered file, a matching
 * printing form and a browser. Setters raise notifications for the paired Is...Set flags the views
 * bind to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using com.nortetor.cordage.orders;
using static com.nortetor.cordage.printing.JinjaHtmlForm;
using com.nortetor.cordage.util.dbtypes;
using Gecko;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Folders;
using ReadyShipper.Printing;
using ReadyShipper.Printing.Targets;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Reports.Events;
using ReadyShipper.Windows.Main;
using Order = ReadyShipper.Model.Order;
using CordageOrder = com.nortetor.cordage.orders.Order;

namespace ReadyShipper.ViewModels.Reports
{
    public abstract partial class ReportViewModel : PropertyNotifier
    {
        #region Fields

        /// <summary>
        /// Supplies the print worker, the date range and selection folder names, and the
        /// HasAnySelection flag that controls whether the selection range entry is offered.
        /// </summary>
        private readonly IReportOwner _owner;
        /// <summary>
        /// Range entry that is kept in RangeTypes only while the owner has a selection.
        /// </summary>
        private readonly RangeTypeItem _selectionRangeTypeItem;

        /// <summary>
        /// Stays null until UseOrders runs; Targets throws while it is null.
        /// </summary>
        private List<CordageOrder> _targets;
        private string _lastHtmlReport;
        private int _loadedCount;
        private bool _useDateRange;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private BulkObservableCollection<string> _tags;
        private GeckoWebBrowser _reportBrowser;
        private ReportRangeType _rangeType;

        #endregion

        #region Events

        public event ReportEventHandler TemplateNotFound;
        public event ReportPdfExportedEventHandler PdfExported;

        #endregion

        #region Properties

        public abstract string Name { get; }
        public abstract string FormName { get; }
        public abstract CompactOrderFolder Folder { get; }

        /// <summary>
        /// Path of the last rendered HTML file. Changing it also notifies IsRendered, which checks
        /// whether this file exists.
        /// </summary>
        protected virtual string LastHtmlReport
        {
            get => _lastHtmlReport;
            set
            {
                if (string.Equals(_lastHtmlReport, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lastHtmlReport = value;
                OnPropertyChanged(nameof(IsRendered));
                OnPropertyChanged(nameof(LastHtmlReport));
            }
        }

        protected abstract Func<Order, bool> Filter { get; }

        public int LoadedCount
        {
            get => _loadedCount;
            private set
            {
                if (_loadedCount == value)
                {
                    return;
                }

                _loadedCount = value;
                OnPropertyChanged(nameof(LoadedCount));
            }
        }

        public int? NotLockedItemsCount => Folder.GetNotLockedItemsCount();

        public abstract bool IsSkippingAlreadyAssignedTags { get; set; }
        public abstract bool IsExportAsCsvSupported { get; }
        public abstract bool IsCreateDateFieldSupported { get; }

        protected virtual DateRangeFilterMethod DateRangeFilter
        {
            // Inclusive at both ends, so an order dated exactly at start or end passes; callers
            // pass the end already moved to the last second of its day.
            get { return (o, start, end) => UtilsHelper.FromUnixTime(o.getOrderDate()) >= start && UtilsHelper.FromUnixTime(o.getOrderDate()) <= end; }
        }

        protected abstract ChangeCreateDateFieldMethod ChangeCreateDateField { get; }

        public bool UseDateRange
        {
            get => _useDateRange;
            set
            {
                if (_useDateRange == value)
                {
                    return;
                }

                _useDateRange = value;
                OnPropertyChanged(nameof(IsUseDateRangeSet));
                OnPropertyChanged(nameof(UseDateRange));
            }
        }

        public bool IsUseDateRangeSet => UseDateRange;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                if (_startDate == value)
                {
                    return;
                }

                _startDate = value;
                OnPropertyChanged(nameof(IsStartDateSet));
                OnPropertyChanged(nameof(StartDate));
            }
        }

        public bool IsStartDateSet => StartDate != null;

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                if (_endDate == value)
                {
                    return;
                }

                _endDate = value;
                OnPropertyChanged(nameof(IsEndDateSet));
                OnPropertyChanged(nameof(EndDate));
            }
        }

        public bool IsEndDateSet => EndDate != null;

        public BulkObservableCollection<string> Tags
        {
            get => _tags;
            set
            {
                if (Equals(_tags, value))
                {
                    return;
                }

                _tags = value;
                OnPropertyChanged(nameof(IsTagsSet));
                OnPropertyChanged(nameof(Tags));
            }
        }

        public bool IsTagsSet => Tags.Any();

        public bool IsIsSkippingAlreadyAssignedTagsSet => IsSkippingAlreadyAssignedTags;

        /// <summary>
        /// File.Exists returns false for a null path, so this is false before the first render.
        /// </summary>
        public bool IsRendered => File.Exists(LastHtmlReport);

        public GeckoWebBrowser ReportBrowser
        {
            get => _reportBrowser;
            set
            {
                if (Equals(_reportBrowser, value))
                {
                    return;
                }

                _reportBrowser = value;
                OnPropertyChanged(nameof(ReportBrowser));
            }
        }

        protected PrintWorker PrintWorker => _owner.PrintWorker;

        protected List<CordageOrder> Targets
        {
            get
            {
                if (_targets != null)
                {
                    return _targets;
                }

                throw new InvalidOperationException("Nothing to use for the report. Please provide the list of orders.");
            }
        }

        public string OwnerDateRangeDisplayName => _owner.DateRangeDisplayName;
        public string OwnerSelectionFolderName => _owner.SelectionFolderName;

        public ObservableCollection<RangeTypeItem> RangeTypes { get; }

        public ReportRangeType RangeType
        {
            get => _rangeType;
            set
            {
                if (_rangeType == value)
                {
                    return;
                }

                _rangeType = value;
                OnPropertyChanged(nameof(IsRangeTypeSet));
                OnPropertyChanged(nameof(RangeType));
            }
        }

        public bool IsRangeTypeSet => RangeType != ReportRangeType.None;

        public virtual bool IsNextReportAvailable => false;

        #endregion

        #region Event Handling

        /// <summary>
        /// For a change to a property P, raises IsPSet if the runtime type has a public property of
        /// that name, looked up by reflection; for example, UseDateRange leads to
        /// IsUseDateRangeSet.
        /// </summary>
        private void ReportViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.PropertyName))
            {
                return;
            }

            string isPropertyListedKey = $"Is{e.PropertyName}Set";
            if (GetType().GetProperty(isPropertyListedKey) != null)
            {
                OnPropertyChanged(isPropertyListedKey);
            }
        }

        private void Owner_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The selection entry is inserted at index 1, right after the first range type, and
            // only once. When the selection is lost, the entry is removed and a Selection range is
            // moved back to None, so a removed choice does not stay selected.
            if (e.PropertyName == nameof(IReportOwner.HasAnySelection))
            {
                if (_owner.HasAnySelection && !RangeTypes.Contains(_selectionRangeTypeItem))
                {
                    RangeTypes.Insert(1, _selectionRangeTypeItem);
                }

                if (!_owner.HasAnySelection)
                {
                    if (RangeType == ReportRangeType.Selection)
                    {
                        RangeType = ReportRangeType.None;
                    }

                    RangeTypes.Remove(_selectionRangeTypeItem);
                }
            }

            if (e.PropertyName == nameof(IReportOwner.DateRangeDisplayName))
            {
                // Relays owner name changes so that bindings to the Owner pass-through properties
                // refresh.
                OnPropertyChanged(nameof(OwnerDateRangeDisplayName));
            }

            if (e.PropertyName == nameof(IReportOwner.SelectionFolderName))
            {
                OnPropertyChanged(nameof(OwnerSelectionFolderName));
            }
        }

        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only adds and removes are persisted; other actions, such as Reset or Move, neither
            // refresh IsTagsSet nor call SaveTags.
            if (e.Action != NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Remove)
            {
                return;
            }

            OnPropertyChanged(nameof(IsTagsSet));
            SaveTags(Tags.ToList());
        }

        /// <summary>
        /// Example: with tags A and B chosen and skipping on, an order tagged only A is included (1
        /// shared tag, not 2), while an order tagged A, B and C is excluded (2 of 2).
        /// </summary>
        private bool IncludeOrders(Order order)
        {
            // With skipping on, an order is excluded only when it has every chosen tag. With no
            // tags chosen nothing is skipped; a null order counts as having none.
            return !IsSkippingAlreadyAssignedTags || Tags.Count == 0 || (order?.Tags.Intersect(Tags).Count() ?? 0) != Tags.Count;
        }

        #endregion

        protected abstract void SaveTags(List<string> tags);

        public virtual void ApplyOptions()
        {
            // The tag filter is stored under a fixed key, so each call replaces the previous one;
            // it is installed even when a range type is chosen.
            Folder.Filter.Native.Put("filter_by_tags", new Func<Order, bool>(IncludeOrders));

            // When any range type other than None is chosen, the date range below is not applied.
            if (RangeType != ReportRangeType.None)
            {
                return;
            }

            DateTime? start = UseDateRange ? StartDate : null;
            DateTime? end = UseDateRange ? EndDate : null;
            // Reversed dates are swapped and written back so the date pickers show the corrected
            // order.
            if (start != null && end != null && start > end)
            {
                UtilsHelper.Swap(ref start, ref end);
                StartDate = start;
                EndDate = end;
            }

            // The end is widened to the last second of its day so the whole end day is included;
            // with UseDateRange off, both bounds are null.
            Folder.ApplyDateRange(start, end?.Date.AddDays(1).AddSeconds(-1));
        }

        public abstract void RenderReport();

        public string PreparePath(string folderName)
        {
            // If the app subdirectory cannot be accessed, the same folder name is used under the
            // data directory; a failure there propagates to the caller.
            string path = Env.GetAppSubDirectory(folderName);

            try
            {
                UtilsHelper.EnsureExistsAndEmpty(path);
            }
            catch (UnauthorizedAccessException)
            {
                path = Path.Combine(Env.ReadyShipperDataDirectory, folderName);
                UtilsHelper.EnsureExistsAndEmpty(path);
            }

            return path;
        }

        public virtual void LoadLastReport()
        {
            if (!IsRendered)
            {
                return;
            }
            // Reports render off the UI thread; the browser is navigated on it.
            MainWindow.Instance.InUIthread(() => ReportBrowser?.Navigate(LastHtmlReport));
        }

        public virtual void HandleProcessedOrders()
        {
            // Targets throws when no orders were loaded; the copy gives the loop its own list.
            var targetOrders = Targets.ToList();
            // There is nothing to do when there are no tags to add and no create date to set, or
            // when there are no orders.
            if ((Tags.Count == 0 && !IsCreateDateFieldSupported) || targetOrders.Count == 0)
            {
                return;
            }

            var tags = Tags.ToJavaList();
            // One timestamp is taken for the whole batch, so every order gets the same create
            // date.
            var createDate = DBDate.of(DateTime.Now.ToJodaDateTime());
            foreach (var order in targetOrders)
            {
                // Each order is changed under its buffer lock. When the lock yields no order, that
                // order is skipped here but still passed to the batch update.
                using (OrderBuffer.OrderLock orderLock = OrderBuffer.Lock(order))
                {
                    if (orderLock.Order == null)
                    {
                        continue;
                    }
                    orderLock.Order.addTags(tags);
                    ChangeCreateDateField?.Invoke(orderLock.Order, createDate);
                }
            }

            // The batch update receives the whole list after all locks are released.
            OrderController.Instance.StartUpdatingInBatch(targetOrders);
        }

        public PrintingForm GetPrintingForm()
        {
            // The form is matched by FormName; the result is null when no form has that name.
            return PrintWorker.Settings.AllReportForms.FirstOrDefault(p => p.Name == FormName);
        }

        public string ValidatePrintingFormPath()
        {
            string templatePath = GetPrintingForm()?.Path;
            // A missing form gives a null path, and File.Exists(null) is false, so both cases
            // raise TemplateNotFound and return null.
            if (!File.Exists(templatePath))
            {
                TemplateNotFound?.Invoke(this);

                return null;
            }

            return templatePath;
        }

        public virtual async Task PrintAsync()
        {
            PrintingForm form = GetPrintingForm();

            // Returns when there is no rendered report, no form or no browser.
            if (!File.Exists(LastHtmlReport) || form == null || ReportBrowser == null)
            {
                return;
            }

            await PrintWorker.PngPrintAsync(ReportBrowser, new PrintingTarget(form, false));
        }

        public virtual async Task ExportToPdfAsync()
        {
            PrintingForm form = GetPrintingForm();

            if (!File.Exists(LastHtmlReport) || form == null || ReportBrowser == null)
            {
                return;
            }

            // The default file name is the rendered report's name without its extension.
            var saveDlg = new SaveFileDialog
            {
                Filter = "PDF Files |*.pdf",
                FileName = Path.GetFileNameWithoutExtension(LastHtmlReport)
            };

            if (saveDlg.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(saveDlg.FileName))
            {
                return;
            }

            await PrintWorker.PngPrintAsync(ReportBrowser, new PdfTarget(form, saveDlg.FileName));
            // Raised only after the PDF print has completed, and it carries the chosen path.
            PdfExported?.Invoke(this, saveDlg.FileName);
        }

        /// <summary>
        /// Unlike ApplyOptions, this ignores RangeType and swaps nothing, so a start later than the
        /// end's last second matches no order. An order must also pass the type's Filter and the
        /// folder's native filters.
        /// </summary>
        public bool ShouldInclude(Order order)
        {
            // Date filtering applies only when the date range is used and both dates are set; a
            // null filter or date filter counts as passing.
            return (Filter?.Invoke(order) ?? true) &&
                   ((!UseDateRange || !StartDate.HasValue || !EndDate.HasValue) ||
                    (DateRangeFilter?.Invoke(order.CordageOrder, StartDate, EndDate.Value.Date.AddDays(1).AddSeconds(-1)) ?? true)) &&
                   Folder.Filter.Native.IsApplied(order);
        }

        public void UseOrders(IEnumerable<Order> orders)
        {
            // Keeps only the Cordage side of each order, then refreshes the LoadedCount and
            // NotLockedItemsCount bindings.
            _targets = orders.Select(x => x.CordageOrder).ToList();
            LoadedCount = _targets.Count;
            OnPropertyChanged(nameof(NotLockedItemsCount));
        }

        public async Task ExportReportAsCsvAsync(string selectedFile)
        {
            // Runs on a thread-pool thread. If no orders were loaded, the
            // InvalidOperationException from Targets surfaces through the awaited task.
            await Task.Run(() =>
            {
                ExportReportAsCsv(Targets, selectedFile);
            });
        }

        protected abstract void ExportReportAsCsv(List<CordageOrder> orders, string selectedFile);

        /// <summary>
        /// Does nothing here; any reset behavior comes from overrides.
        /// </summary>
        public virtual void Reset()
        {
        }

        protected delegate void ChangeCreateDateFieldMethod(CordageOrder cordageOrder, DBDate createDate);

        protected delegate bool DateRangeFilterMethod(CordageOrder cordageOrder, DateTime? startDate, DateTime? endData);
    }
}
