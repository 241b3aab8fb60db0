/*
 * Builds an ImportWorker around this view model, runs it on a background task and keeps that task
 * so progress, waiting and repeat starts can check it. When the task ends, the returned order ids
 * are loaded into Last Imported, which becomes the current folder, and the step text reports the
 * count. Cancelling only sets IsCancelled; this class does not stop the task itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ReadyShipper.Constants;
using ReadyShipper.Import;
using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.MapWizard;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.ViewModels.Import
{
    /// <summary>
    /// Runs an import with the selected map (from a file, or from the map's ODBC source), optionally
    /// limited to an order ID or a range of them, and shows the new orders in Last Imported.
    /// </summary>
    public class ImportProcessViewModel : ProcessViewModel, IImportView
    {
        private Task<List<long>> _importTask;
        private bool _isCancelled;
        private string _orderStartId;
        private string _orderEndId;

        public OrderMap ImportMap => Map as OrderMap;

        /// <summary>
        /// False before the first import and true from the moment the task is stored until it
        /// completes.
        /// </summary>
        public override bool IsInProgress => _importTask != null && !_importTask.IsCompleted;

        public bool IsCancelled
        {
            get => _isCancelled;
            set
            {
                if (_isCancelled == value)
                    return;
                _isCancelled = value;
                OnPropertyChanged();
            }
        }

        public string OrderStartId
        {
            get => _orderStartId;
            set
            {
                if (string.Equals(_orderStartId, value, StringComparison.Ordinal))
                    return;
                _orderStartId = value;
                OnPropertyChanged();
            }
        }

        public string OrderEndId
        {
            get => _orderEndId;
            set
            {
                if (string.Equals(_orderEndId, value, StringComparison.Ordinal))
                    return;
                _orderEndId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns once the import has ended; a second start while one runs is ignored.
        /// </summary>
        public async Task StartImportAsync()
        {
            if (IsInProgress)
                return;

            // Cleared before each run so a cancel from an earlier run is not still set when the
            // new one starts.
            IsCancelled = false;
            var worker = new ImportWorker(this);
            // When Init fails no task is stored, so IsInProgress stays false and a new start is
            // allowed.
            if (!worker.Init())
            {
                UIDiagnostic.Error("The selected map cannot be used to import orders.");
                return;
            }

            _importTask = Task.Run(() => worker.Start());
            // IsInProgress is computed from the task and has no setter, so bindings are told about
            // it here and again once the task ends.
            OnPropertyChanged(nameof(IsInProgress));
            var importedIds = await _importTask;
            OnPropertyChanged(nameof(IsInProgress));

            ShowImportedOrders(importedIds);
        }

        public void CancelImport()
        {
            IsCancelled = true;
        }

        /// <summary>
        /// Returns at once if no import was ever started; otherwise it awaits the last task.
        /// </summary>
        public override async Task WaitAsync()
        {
            if (_importTask != null)
                await _importTask;
        }

        public override void Clear()
        {
            base.Clear();
            StepDescription = null;
        }

        private void ShowImportedOrders(List<long> importedIds)
        {
            var main = MainWindow.Instance;
            // The folder is switched before loading, so Last Imported is shown even when the
            // import added nothing.
            main.ViewModel.Selection.CurrentFolder = main.ViewModel.FoldersController.LastImported;
            main.ViewModel.FoldersController.LastImported.Load(importedIds);
            // An empty list leaves Last Imported with zero items and the Inbox untouched.
            if (!importedIds.Any())
            {
                StepDescription = "No new orders were imported.";
                return;
            }
            main.MarkFolderAsDirty(main.ViewModel.FoldersController.Inbox);
            // For example, three ids give "3 new order(s) imported.".
            StepDescription = string.Format("{0} new order(s) imported.", importedIds.Count);
            MainWindow.AddLog(string.Format("{0} new order(s) imported with {1}.", importedIds.Count, ImportMap?.Name), SeverityLevel.Warn, null, Brushes.DarkGreen);
        }
    }
}
