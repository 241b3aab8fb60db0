/*
 * Exports the orders selected in the main window on a background task and shows its progress.
 * StartExportAsync collects the order ids, starts the engine task on the thread pool and polls its
 * progress until it ends; CancelExport flags the run and asks the engine task to stop. WaitAsync
 * lets a caller wait for a run without seeing its failure. IsInProgress is raised at the start and
 * at the end of a run so bound controls follow it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using com.nortetor.cordage.tablestorage;
using ReadyShipper.ViewModels.MapWizard;
using ReadyShipper.Windows.Main;
using ExportOrderMap = ReadyShipper.Model.Export.ExportOrderMap;

namespace ReadyShipper.ViewModels.Export
{
    /// <summary>
    /// Exports the orders selected in the main window with the selected map, to the chosen file or
    /// to the map's ODBC table.
    /// </summary>
    public class ExportProcessViewModel : ProcessViewModel
    {
        private ExportOrdersTask _exportOrdersTask;
        private Task<int> _exportTask;
        private bool _isCancelled;

        /// <summary>
        /// Raised when an export that was not cancelled ends; the path is null for an ODBC map.
        /// </summary>
        public event Action<ExportProcessViewModel, string> ExportCompleted;

        public ExportOrderMap ExportMap => Map as ExportOrderMap;

        public override bool IsInProgress => _exportTask != null && !_exportTask.IsCompleted;

        public async Task StartExportAsync()
        {
            // A start while a run is going on is ignored.
            if (IsInProgress || ExportMap == null)
                return;

            var orderIds = GetSelectedOrderIds();
            // Also empty when every selected order is locked or not loaded.
            if (orderIds.Length == 0)
            {
                UIDiagnostic.Warning("Select the orders to export in the main window.");
                return;
            }

            // The flag is reset for each run, so a cancel of an earlier run does not suppress this
            // run's ExportCompleted.
            _isCancelled = false;
            _exportOrdersTask = new ExportOrdersTask(ExportMap.CordageMap, orderIds, FileName);
            ProgressValue = 0;
            ProgressMaximum = orderIds.Length;
            StepDescription = "Exporting orders";
            _exportTask = Task.Run(() => _exportOrdersTask.run());
            OnPropertyChanged(nameof(IsInProgress));
            try
            {
                // Progress is read about every 200 ms; WhenAny returns as soon as the task ends,
                // so the last wait is cut short. Example: a task ending at 450 ms gets progress
                // reads at about 0, 200 and 400 ms.
                while (!_exportTask.IsCompleted)
                {
                    ProgressValue = _exportOrdersTask.getProgress();
                    await Task.WhenAny(_exportTask, Task.Delay(200));
                }
                // Awaiting the finished task rethrows its exception, so the catch below reports
                // it.
                var exported = await _exportTask;
                ProgressValue = ProgressMaximum;
                StepDescription = string.Format("{0} order(s) exported.", exported);
            }
            catch (Exception ex)
            {
                ex.Log();
                StepDescription = null;
                UIDiagnostic.Error("Export failed: {0}", ex.Message);
                // The finally still raises IsInProgress, and ExportCompleted is not raised after a
                // failure.
                return;
            }
            finally
            {
                OnPropertyChanged(nameof(IsInProgress));
            }

            if (!_isCancelled)
                ExportCompleted?.Invoke(this, ExportMap.IsOdbc ? null : FileName);
        }

        public void CancelExport()
        {
            _isCancelled = true;
            // The flag is set before the engine task is told to stop, so a run that ends just
            // after the cancel still skips ExportCompleted.
            _exportOrdersTask?.cancel();
        }

        public override async Task WaitAsync()
        {
            // Before any export has started there is nothing to wait for.
            if (_exportTask == null)
                return;
            try
            {
                await _exportTask;
            }
            catch (Exception)
            {
                // The failure is reported by StartExportAsync.
            }
        }

        public override void Clear()
        {
            base.Clear();
            StepDescription = null;
        }

        private static long[] GetSelectedOrderIds()
        {
            var selection = MainWindow.Instance.ViewModel.Selection;
            var folder = selection.CurrentFolder;
            if (folder == null)
                return new long[0];

            // UI indexes are mapped to content indexes before the folder is read; rows not loaded
            // (null) and locked orders are left out, so fewer ids than selected rows can come
            // back.
            return folder.GetContent(selection.UIIndexes.Select(folder.GetContentIndexByUIIndex).ToList())
                .Where(item => item != null && !item.IsLocked)
                .Select(item => item.Id)
                .ToArray();
        }
    }
}
