/*
 * Drives the pick report for orders that are not yet shipped. The user picks a sort field and a
 * direction. ApplyOptions first applies the base class's tag filter and date range, then sends the
 * sort key to the folder's ReadyCloud filter. RenderReport feeds the loaded targets through an
 * HTML template into a freshly prepared output folder, shows the result in the browser and then
 * writes the chosen tags onto the rendered orders. Tags and the skip flag persist in Settings7,
 * and CSV export reuses the same sort so both outputs list rows in the same order.
 */
using System;
using System.Collections.Generic;
using com.nortetor.cordage.config;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.modules.reports.pickreport;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;
using ReadyShipper.Model.Folders;
using ReadyShipper.ViewModels.Folders.Reports;
using ReadyShipper.Windows.Main;
using Order = ReadyShipper.Model.Order;
using CordageOrder = com.nortetor.cordage.orders.Order;

namespace ReadyShipper.ViewModels.Reports
{
    public class PickReportViewModel : ReportViewModel
    {
        private PickReportSortType _selectedSortType;

        public override string Name => "Pick Report";

        public override string FormName => "Pick Report";

        public override CompactOrderFolder Folder { get; } = new PickReportFolderViewModel();

        /// <summary>
        /// Each entry pairs a sort type with its display name for the sort picker, with NONE first
        /// so the unsorted choice heads the list.
        /// </summary>
        public List<KeyValuePair<PickReportSortType, string>> SortTypes { get; } = new List<KeyValuePair<PickReportSortType, string>>
        {
            UtilsHelper.GenerateKeyValuePair(PickReportSortType.NONE, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PickReportSortType.ITEM_ID, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PickReportSortType.SKU, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PickReportSortType.LOCATION, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PickReportSortType.DESCRIPTION, k => k.getDisplayName()),
            UtilsHelper.GenerateKeyValuePair(PickReportSortType.QUANTITY, k => k.getDisplayName())
        };

        /// <summary>
        /// The bool is the value bound to ReverseSortDirection, so Descending maps to true.
        /// </summary>
        public List<KeyValuePair<bool, string>> SortDirections { get; } =
            new List<KeyValuePair<bool, string>>
            {
                new KeyValuePair<bool, string>(false, "Ascending"),
                new KeyValuePair<bool, string>(true, "Descending"),
            };

        /// <summary>
        /// Only orders that are not yet shipped are eligible for a pick report.
        /// </summary>
        protected override Func<Order, bool> Filter => order => !order.Shipped;

        public PickReportSortType SelectedSortType
        {
            get => _selectedSortType;
            set
            {
                // Equals is used because the sort type is a reference type whose field starts out
                // null; the ?? NONE fallbacks elsewhere treat a null value as NONE.
                if (Equals(_selectedSortType, value))
                {
                    return;
                }

                _selectedSortType = value;
                OnPropertyChanged(nameof(IsSelectedSortTypeSet));
                OnPropertyChanged(nameof(SelectedSortType));
            }
        }

        public bool IsSelectedSortTypeSet => SelectedSortType != PickReportSortType.NONE;

        private bool _reverseSortDirection;

        public bool ReverseSortDirection
        {
            get => _reverseSortDirection;
            set
            {
                if (_reverseSortDirection == value)
                {
                    return;
                }

                _reverseSortDirection = value;
                OnPropertyChanged(nameof(IsReverseSortDirectionSet));
                OnPropertyChanged(nameof(ReverseSortDirection));
            }
        }

        public bool IsReverseSortDirectionSet => ReverseSortDirection;

        public override bool IsExportAsCsvSupported => true;
        public override bool IsCreateDateFieldSupported => false;


        protected override ChangeCreateDateFieldMethod ChangeCreateDateField => null;

        public override bool IsSkippingAlreadyAssignedTags
        {
            get => Settings7.Instance.PickReport.IsSkippingWithTags;
            set => Settings7.Instance.PickReport.IsSkippingWithTags = value;
        }

        public PickReportViewModel(IReportOwner owner) : base(owner)
        {
            // The field starts null, so this assignment differs from it and raises both
            // notifications; false equals the default direction and raises none.
            SelectedSortType = PickReportSortType.NONE;
            ReverseSortDirection = false;
            // Restores the tag list last written by SaveTags.
            Tags.ResetToIfNeeded(Settings7.Instance.PickReport.Tags);
        }

        protected override void SaveTags(List<string> tags)
        {
            Settings7.Instance.PickReport.Tags = tags;
        }

        public override void ApplyOptions()
        {
            base.ApplyOptions();
            // The base call installs the tag filter and date range first; then the sort type's
            // ReadyCloud key, with null treated as NONE, is applied together with the direction.
            string sortKey = (SelectedSortType ?? PickReportSortType.NONE).getReadyCloudSortKey();
            Folder.Filter.RC.ApplySorting(sortKey, ReverseSortDirection);
        }

        public override void RenderReport()
        {
            string templatePath = ValidatePrintingFormPath();
            // A blank path means the template was not found, and ValidatePrintingFormPath has
            // already raised TemplateNotFound.
            if (string.IsNullOrWhiteSpace(templatePath))
            {
                return;
            }

            try
            {
                // The pick-report output folder is prepared again on every render.
                string reportsDir = PreparePath("pick-report");

                // Start and end dates are converted to Cordage values through NativeDBDate;
                // Targets throws when UseOrders was never called, and that exception lands in the
                // catch below.
                LastHtmlReport = com.nortetor.cordage.printing.JinjaHtmlForm.Reports.renderPickReport(
                    java.nio.file.Paths.get(templatePath),
                    java.nio.file.Paths.get(reportsDir),
                    GetCompanyName(),
                    new NativeDBDate(StartDate).CordageValue,
                    new NativeDBDate(EndDate).CordageValue,
                    Targets.ToJavaList(),
                    SelectedSortType ?? PickReportSortType.NONE,
                    ReverseSortDirection);

                // The report is shown first and the orders are tagged afterwards, so tagging runs
                // only after a successful render.
                LoadLastReport();
                HandleProcessedOrders();
            }
            catch (Exception e)
            {
                // Only template syntax errors add their own message to the text shown; every other
                // failure shows just the generic sentence.
                string message = "Failed to render report. " + (e is com.hubspot.jinjava.interpret.TemplateSyntaxException ? e.Message : string.Empty);
                MainWindow.AddErrorLogWithDispatcher(message);
                e.Log(message);
            }
        }

        private string GetCompanyName()
        {
            // The name comes from the active ship origin's address company, falling back to the
            // address name and then to the literal ReadyShipper.
            var origin = ((CorePreferences)PreferencesProvider.getPreferences()).getActiveShipOrigin();
            return origin?.getAddress()
                .getCompany()
                .toString(null) ?? origin?.getAddress()
                .getName()
                .toString(null) ?? "ReadyShipper";
        }

        protected override void ExportReportAsCsv(List<CordageOrder> orders, string selectedFile)
        {
            // Uses the same sort type and direction as RenderReport so the CSV rows follow the
            // report's order.
            PickReportHelper.exportAsCsv(selectedFile, orders.ToJavaList(), SelectedSortType ?? PickReportSortType.NONE, ReverseSortDirection);
        }
    }
}
