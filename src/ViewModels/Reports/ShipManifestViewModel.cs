/*
 * Produces the shipped manifest report. Its filter keeps only shipped orders, and its date range
 * test compares each order's ship time with the start and end dates. Rendering passes a company
 * name, the date range and the targets to the Jinja-based manifest renderer. CSV export is
 * supported. Tags and the skip flag live in the manifest section of the shared settings.
 */
using System;
using System.Collections.Generic;
using java.nio.file;
using com.hubspot.jinjava.interpret;
using com.nortetor.cordage.printing;
using com.nortetor.cordage.config;
using com.nortetor.cordage.plugins.modules.reports.shipmanifest;
using com.nortetor.orders;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model.Folders;
using ReadyShipper.ViewModels.Folders.Reports;
using ReadyShipper.Windows.Main;
using com.nortetor.cordage.orders;

namespace ReadyShipper.ViewModels.Reports
{
    public class ShipManifestViewModel : ReportViewModel
    {
        public override string Name { get { return "Shipped Manifest"; } }

        public override string FormName { get { return "Shipped Manifest Report"; } }

        protected override Func<Model.Order, bool> Filter
        {
            get { return o => o.Shipped; }
        }

        protected override DateRangeFilterMethod DateRangeFilter
        {
            get
            {
                return (o, start, end) =>
                {
                    // 0 is passed to longValue as the fallback, and both range bounds are
                    // inclusive.
                    var shippedTime = UtilsHelper.FromUnixTime(o.getShipTime().longValue(0));
                    return shippedTime >= start && shippedTime <= end;
                };
            }
        }

        public override bool IsExportAsCsvSupported => true;

        public override bool IsCreateDateFieldSupported => false;

        /// <summary>
        /// Null, consistent with IsCreateDateFieldSupported being false.
        /// </summary>
        protected override ChangeCreateDateFieldMethod ChangeCreateDateField => null;

        public override bool IsSkippingAlreadyAssignedTags
        {
            get => Settings7.Instance.ShipManifestReport.IsSkippingWithTags;
            set => Settings7.Instance.ShipManifestReport.IsSkippingWithTags = value;
        }

        public override CompactOrderFolder Folder { get; } = new ShipManifestFolderViewModel();

        public ShipManifestViewModel(IReportOwner owner) : base(owner)
        {
            Tags.ResetToIfNeeded(Settings7.Instance.ShipManifestReport.Tags);
        }

        protected override void SaveTags(List<string> tags)
        {
            Settings7.Instance.ShipManifestReport.Tags = tags;
        }

        public override void RenderReport()
        {
            var printingFormPath = ValidatePrintingFormPath();
            if (string.IsNullOrWhiteSpace(printingFormPath)) return;
            try
            {
                var reportPath = PreparePath("ship.manifest.report");
                // Start and end dates are converted through NativeDBDate before being handed to
                // the renderer.
                LastHtmlReport = JinjaHtmlForm.Reports.renderShipManifestReport(Paths.get(printingFormPath), Paths.get(reportPath),
                    GetCompanyName(), new NativeDBDate(StartDate).CordageValue, new NativeDBDate(EndDate).CordageValue, UtilsHelper.ToJavaList(Targets));
                LoadLastReport();
                HandleProcessedOrders();
            }
            catch (Exception e)
            {
                // Only template syntax errors add their own message to the user-facing text; the
                // full exception is logged.
                var message = $"Failed to render report. {(e is TemplateSyntaxException ? e.Message : string.Empty)}";
                MainWindow.AddErrorLogWithDispatcher(message);
                e.Log(message);
            }
        }

        private string GetCompanyName()
        {
            var cordageOrigin = PreferencesProvider.getPreferences().getActiveShipOrigin();
            // Prefers the active origin's company, then its name, then a fixed label, which is
            // also used when there is no active origin.
            return cordageOrigin?.getAddress().getCompany().toString(null) ?? cordageOrigin?.getAddress().getName().toString(null)
                ?? "ReadyShipper";
        }

        protected override void ExportReportAsCsv(List<Order> orders, string selectedFile)
        {
            // Writes the given orders, not Targets, to the selected file.
            ShipManifestReportHelper.exportAsCsv(selectedFile, UtilsHelper.ToJavaList(orders));
        }
    }
}
