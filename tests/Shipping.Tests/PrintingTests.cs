/*
 * Tests printing support: finding form templates on disk, picking the effective label form from
 * the saved setting, giving each order of a PDF export its own path, and reporting a failed raw
 * send. The form tests use a temporary folder per test instance, which Dispose removes. The PDF
 * test gives the print worker the test's own queue, so queued operations can be read back instead
 * of printed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.nortetor.cordage.config;
using ReadyShipper.Printing;
using ReadyShipper.Printing.Operations;
using ReadyShipper.Printing.RawPrinter;
using ReadyShipper.Printing.Targets;
using Xunit;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    public class PrintingFormTests : IDisposable
    {
        private readonly string _formsFolder = Path.Combine(Path.GetTempPath(), "forms-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit makes and disposes an instance for each test, so each test has its own folder;
        /// tests that never create it pass the existence check.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(_formsFolder))
            {
                Directory.Delete(_formsFolder, true);
            }
        }

        [Fact]
        public void GetAllFilesWithExtension_FindsTemplatesInSubfoldersWhateverTheCase()
        {
            // Templates sit at the root and two folders down, with lower and upper case
            // extensions, beside a .txt that must not match.
            Directory.CreateDirectory(Path.Combine(_formsFolder, "labels", "thermal"));
            File.WriteAllText(Path.Combine(_formsFolder, "packing.j2"), "");
            File.WriteAllText(Path.Combine(_formsFolder, "labels", "thermal", "4x6.J2"), "");
            File.WriteAllText(Path.Combine(_formsFolder, "labels", "notes.txt"), "");

            var found = PrintingSettings.GetAllFilesWithExtension(_formsFolder, ".j2").Select(Path.GetFileName).OrderBy(n => n);

            // The search is recursive and ignores case; names are sorted because enumeration order
            // is not fixed.
            Assert.Equal(new[] { "4x6.J2", "packing.j2" }, found);
            // A missing folder gives nothing, but a blank path throws.
            Assert.Empty(PrintingSettings.GetAllFilesWithExtension(Path.Combine(_formsFolder, "missing"), ".j2"));
            Assert.Throws<ArgumentNullException>(() => PrintingSettings.GetAllFilesWithExtension(" ", ".j2"));
        }

        /// <summary>
        /// A saved name among the label forms wins. Any other name, the pick report form's name
        /// included, falls to the 4x6 form if present, else to the first form, Big Label.
        /// </summary>
        [Theory]
        [InlineData("Big Label", true, "Big Label")]
        [InlineData("Removed Label", true, PrintingSettings.DEFAULT_4X6_FORM_NAME)]
        [InlineData(PrintingSettings.PICK_REPORT_FORM_NAME, true, PrintingSettings.DEFAULT_4X6_FORM_NAME)]
        [InlineData("Removed Label", false, "Big Label")]
        public void GetEffectivePrintingForm_SavedLabelFormElseThermal4x6ElseFirst(string saved, bool with4x6, string expected)
        {
            var preferences = new Preferences();
            preferences.setValue(RegistryKey.SETTINGS_FORM_STYLE, saved);
            var labels = new List<PrintingForm> { new PrintingForm { Name = "Big Label" }, new PrintingForm { Name = "Small Label" } };
            if (with4x6)
            {
                labels.Add(new PrintingForm { Name = PrintingSettings.DEFAULT_4X6_FORM_NAME });
            }
            var settings = Bare<PrintingSettings>(("_preferences", preferences), ("AllLabelForms", labels));

            Assert.Equal(expected, settings.GetEffectivePrintingForm().Name);
        }

        // Job: the Labels and Forms page lists the forms shipped beside the program, and printing
        // takes the thermal 4x6 label while no form was picked.
        [Fact]
        public void ShippedForms_AreListedByTheirNames_AndThermal4x6IsTheDefault()
        {
            // Reflection calls the private GetAvailableForms, which lists the forms shipped with
            // the program in landscape, portrait, 4x6 order.
            var forms = (List<PrintingForm>)typeof(PrintingSettings).GetMethod("GetAvailableForms", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var settings = Bare<PrintingSettings>(("_preferences", new Preferences()), ("AllLabelForms", forms));

            Assert.Equal(new[] { PrintingSettings.STANDARD_LANDSCAPE_FORM_NAME, PrintingSettings.STANDARD_PORTRAIT_FORM_NAME, PrintingSettings.DEFAULT_4X6_FORM_NAME }, forms.Select(f => f.Name));
            Assert.Equal(PrintingSettings.DEFAULT_4X6_FORM_NAME, settings.GetEffectivePrintingForm().Name);
        }
    }

    public class PdfExportTests
    {
        // Job: orders exported to one folder as PDFs each get a file of their own, also where
        // their ids fall back to the same name.
        [Fact]
        public void ExportOrders_WithTheSameId_QueuesOnePathEach()
        {
            // Directory.Delete below is not recursive and throws on a non-empty folder, so
            // ExportOrders must only queue operations, not write files.
            var folder = Path.Combine(Path.GetTempPath(), "pdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var queue = new BlockingCollection<GeneralOperation>();
            var exporter = new PdfExporter(Bare<FormWorker>(("_printingQueue", queue)));
            // Three orders share id 1001 and a fourth is 1001_1, a name that a numbered suffix on
            // a repeated 1001 could also produce.
            var orders = new[] { "1001", "1001", "1001_1", "1001" }.Select(id =>
            {
                var order = new com.nortetor.cordage.orders.Order();
                order.setId(id);
                return Bare<ReadyShipper.Model.Order>(("_source", order));
            }).ToList();

            typeof(PdfExporter).GetMethod("ExportOrders", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, new object[] { orders, folder });
            Directory.Delete(folder);

            var paths = queue.Cast<ExportOperation>().Select(op => op.FileName).ToList();
            // Compared ignoring case, as Windows file names are, four distinct paths mean four
            // separate files.
            Assert.Equal(4, paths.Distinct(StringComparer.OrdinalIgnoreCase).Count());
        }

        private class FormWorker : PrintWorker
        {
            public FormWorker() : base(null) { }

            public override PrintingForm GetSelectedForm(com.nortetor.cordage.orders.Order order) => new PrintingForm { Name = "Label" };
        }
    }

    public class RawPrintingTests
    {
        [Fact]
        public void SendStringToPrinter_PrinterUnreachable_ReportsFailureOnceAndNoSuccess()
        {
            var successes = 0;
            var failures = 0;
            var target = new DirectSendTarget(true).WithSuccessCallback(() => successes++).WithFailureCallback(() => failures++);

            var sent = RawPrinterHelper.SendStringToPrinter("Zebra ZP450", "Label 1001", new List<string> { "^XA^FDfirst^FS^XZ", "^XA^FDsecond^FS^XZ" }, target);

            Assert.False(sent);
            // One failure is reported for the whole call of two strings, and no success.
            Assert.Equal((0, 1), (successes, failures));
        }
    }
}
