/*
 * Exports orders to PDF: it picks a destination with a Windows dialog, then hands each order, its
 * target path and its selected printing form to the shared PrintWorker queue. A single order goes
 * through a save dialog pre-filled with a unique desktop name. Several orders go through a folder
 * picker that reopens until the chosen folder accepts a test file. No PDF is written here, only
 * queued, so names within a batch are kept apart in memory because the files don't exist yet when
 * the next name is generated.
 */
using com.nortetor.cordage.orders;
using com.nortetor.cordage.printing;
using java.io;
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using ReadyShipper.Model;
using System.Windows;
using System.Windows.Forms;
using ReadyShipper.Utils;
using Path = System.IO.Path;
using Order = ReadyShipper.Model.Order;

namespace ReadyShipper.Printing
{
    public class PdfExporter
    {
        /// <summary>
        /// Supplies the form chosen for each order and accepts the queued export jobs; both the
        /// single and batch paths go through it.
        /// </summary>
        private PrintWorker _printWorker;

        public PdfExporter(PrintWorker printWorker)
        {
            _printWorker = printWorker;
        }

        public void ExportOrder(Order order)
        {
            // The file is asked for before the form is looked up, so a missing form is only logged
            // after the user has already picked a path.
            var pdfFileName = GetExportPdfFileName(order);
            if (pdfFileName == null) return;

            var printingForm = _printWorker.GetSelectedForm(order.CordageOrder);
            if (printingForm == null)
            {
                Log.Info("No print forms");
                return;
            }

            _printWorker.EnqueueExport(order, pdfFileName, printingForm);
        }

        private string GetExportPdfFileName(Order order)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = "PDF Files |*.pdf",
                FileName = GenerateUniqueFileName(order, Environment.GetFolderPath(Environment.SpecialFolder.Desktop))
            };

            // ShowDialog returns a nullable bool; comparing against true treats both a cancel
            // (false) and null as no choice.
            if (saveFileDialog.ShowDialog() != true) return null;

            return saveFileDialog.FileName;
        }

        private string GenerateUniqueFileName(Order order, string folderPath)
        {
            // The base name falls back from the order id to the effective order number, and then
            // to the literal "order" when both are blank or unset.
            var fileName = order.CordageOrder.getId();
            if (string.IsNullOrWhiteSpace(fileName) && order.CordageOrder.getOrderNumberEffective().isSet())
            {
                fileName = order.CordageOrder.getOrderNumberEffective().toString();
            }
            if (string.IsNullOrWhiteSpace(fileName)) fileName = "order";

            // Uniqueness is checked only when the name is generated. Names are built one order at
            // a time while exports are only queued, so callers queuing several exports must keep
            // the returned paths apart.
            return FileNameGenerator.getUniqueFile(new File(folderPath), fileName, ".pdf").getAbsolutePath();
        }

        public void ExportOrders(IEnumerable<Order> orders)
        {
            var path = GetExportPdfFolderName();
            if (path == null) return;

            ExportOrders(orders, path);
        }

        private string GetExportPdfFolderName()
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            do
            {
                // Cancelling returns null, which ExportOrders treats as abort; any other pick
                // either returns the path or shows the warning and reopens the dialog.
                if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                    return null;

                if (CanWrite(folderBrowserDialog.SelectedPath))
                    return folderBrowserDialog.SelectedPath;

                System.Windows.MessageBox.Show("You don't have permission to save in this location.", "Browse For Folder",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            } while (true);
        }

        private void ExportOrders(IEnumerable<Order> orders, string folderPath)
        {
            // Ignores case as Windows paths do, so "A1.pdf" and "a1.pdf" count as the same name.
            var usedFileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var order in orders)
            {
                var printingForm = _printWorker.GetSelectedForm(order.CordageOrder);
                if (printingForm == null)
                {
                    Log.Info("No print form");
                    continue;
                }

                var pdfFileName = GenerateUniqueFileName(order, folderPath);
                // The suffix is built from the generated name, so any change the generator made to
                // the name is kept in the suffixed name.
                var baseName = Path.GetFileNameWithoutExtension(pdfFileName);
                // Example: two orders with id A100 in an empty folder both get A100.pdf from the
                // generator; the second fails Add, tries A100_1.pdf, which doesn't exist, and the
                // loop re-checks it against the set before accepting it.
                for (var i = 1; !usedFileNames.Add(pdfFileName);)
                {
                    do
                    {
                        pdfFileName = Path.Combine(folderPath, baseName + "_" + i++ + ".pdf");
                    } while (System.IO.File.Exists(pdfFileName));
                }

                _printWorker.EnqueueExport(order, pdfFileName, printingForm);
            }
        }


        public static bool CanWrite(string dir)
        {
            System.IO.FileStream s = null;
            try
            {
                // Creating a randomly named file with a one-byte buffer is the permission test
                // itself; DeleteOnClose removes the file when the stream is disposed in finally.
                s = System.IO.File.Create(
                    Path.Combine(dir, Path.GetRandomFileName()),
                    1,
                    System.IO.FileOptions.DeleteOnClose);
                return true;
            }
            catch
            {
                // Any failure, not only an access denial (for example a missing folder), reports
                // the folder as not writable.
                return false;
            }
            finally
            {
                s?.Dispose();
            }
        }
    }
}
