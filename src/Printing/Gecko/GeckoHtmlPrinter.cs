/*
 * Drives an embedded Gecko browser to load a page and then print it, export it to a file or
 * preview it, and reports completion through tasks and target callbacks. A caller takes the
 * single-slot lock with LockAsync, starts navigation or HTML loading, awaits WaitForNavigatedEvent
 * or WaitForTargetPrintedEvent, and calls Unlock in a finally block. Browser work runs on the WPF
 * dispatcher thread. When a document finishes loading, the handler completes the navigation task
 * and starts printing. DoPrint picks job settings by target type and prints with this object as
 * the progress listener, and OnStateChange or the COM error handlers then complete the print task
 * and invoke the target's callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using com.nortetor.cordage.config;
using com.nortetor.cordage.printing;
using Gecko;
using Gecko.Events;
using ReadyShipper.Printing.Gecko.JobSettings;
using ReadyShipper.Printing.Targets;

namespace ReadyShipper.Printing.Gecko
{
    /// <summary>
    /// Only OnStateChange of the progress listener methods does anything; the other listener
    /// methods are empty.
    /// </summary>
    public class GeckoHtmlPrinter : nsIWebProgressListener, IDisposable
    {
        /// <summary>The error code reported when the print dialog is cancelled.</summary>
        private const int PrintCancelDialogErrorCode = -2147467260;

        /// <summary>The Preferences.</summary>
        private readonly com.nortetor.cordage.config.Preferences _preferences;

        /// <summary>The document completed.</summary>
        private volatile TaskCompletionSource<int> _documentCompleted;

        /// <summary>The print completed.</summary>
        private volatile TaskCompletionSource<int> _printCompleted;

        /// <summary>The printing target.</summary>
        private volatile GeneralTarget _printingTarget;

        /// <summary>The printing.</summary>
        private volatile bool _printing;

        /// <summary>The custom web browser.</summary>
        private volatile GeckoWebBrowser _customWebBrowser;

        /// <summary>The web browser.</summary>
        private GeckoWebBrowser _webBrowser;

        /// <summary>The settings service.</summary>
        private nsIPrintSettingsService _settingsService;

        /// <summary>
        /// Gets the web browser.
        /// </summary>
        /// <value>
        /// The web browser.
        /// </value>
        public GeckoWebBrowser WebBrowser => _customWebBrowser ?? _webBrowser ?? (_webBrowser = CreateAndInitializeWebBrowser());

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        protected nsIPrintSettingsService SettingsService =>
            _settingsService ?? (_settingsService = Xpcom.GetService<nsIPrintSettingsService>("@mozilla.org/gfx/printsettings-service;1"));

        /// <summary>The printing job settings.</summary>
        private readonly Dictionary<PrintingForm, PrintingJobSettings> _printingJobSettings = new Dictionary<PrintingForm, PrintingJobSettings>();

        /// <summary>The export job settings.</summary>
        private readonly Dictionary<PrintingForm, ExportJobSettings> _exportJobSettings = new Dictionary<PrintingForm, ExportJobSettings>();

        /// <summary>The semaphore.</summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Only stores the preferences; the browser and the print settings service are both created
        /// lazily on first use.
        /// </summary>
        public GeckoHtmlPrinter(com.nortetor.cordage.config.Preferences preferences)
        {
            _preferences = preferences;
        }

        /// <summary>
        /// Creates the browser behind the WebBrowser property when no custom browser is set; the
        /// property stores the result in _webBrowser, so this runs once until Dispose clears it.
        /// Only a browser made here gets wb_DocumentCompleted attached, so this class attaches no
        /// handler to a custom browser passed to LockAsync.
        /// </summary>
        private GeckoWebBrowser CreateAndInitializeWebBrowser()
        {
            if (_webBrowser != null)
            {
                return _webBrowser;
            }

            // Initializes XPCOM from the application's Firefox subdirectory before the browser
            // control is constructed.
            Xpcom.Initialize(Env.GetAppSubDirectory("Firefox"));

            // The fixed 1920x1080 size is the layout size for loading and printing; DrawImage
            // changes it only for the length of a capture.
            var browser = new GeckoWebBrowser
            {
                Size = new System.Drawing.Size(1920, 1080)
            };

            browser.DocumentCompleted += wb_DocumentCompleted;

            return browser;
        }

        /// <summary>
        /// Locks the.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="customWebBrowser">The custom web browser.</param>
        /// <returns>A Task.</returns>
        public async Task LockAsync(GeneralTarget target, GeckoWebBrowser customWebBrowser = null)
        {
            // The semaphore has one slot, so only one job holds the shared fields at a time, and a
            // second caller waits here until Unlock releases it. Fresh completion sources are made
            // for each job, so results from the previous job do not complete this job's tasks.
            await _semaphore.WaitAsync();

            // Cleared so that StartPrinting's guard lets the next loaded document print.
            _printing = false;
            _printingTarget = target;
            _customWebBrowser = customWebBrowser;
            _documentCompleted = new TaskCompletionSource<int>();
            _printCompleted = new TaskCompletionSource<int>();
        }

        public void Unlock()
        {
            // With these fields cleared, late browser or listener callbacks from the finished job
            // do nothing, because they reach the target and completion sources through
            // null-conditional access and DoPrint returns when there is no target.
            _customWebBrowser = null;
            _printingTarget = null;
            _documentCompleted = null;
            _printCompleted = null;

            // _printing is cleared before the release, so the next holder starts from the same
            // state that LockAsync sets.
            _printing = false;
            _semaphore.Release();
        }

        /// <summary>
        /// Runs the action synchronously on the WPF application dispatcher, blocking the calling
        /// thread until it finishes and rethrowing its exceptions to the caller.
        /// </summary>
        private void InUiThread(Action action)
        {
            Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Same as the action overload, but it returns the function's result from the dispatcher
        /// thread.
        /// </summary>
        public T InUiThread<T>(Func<T> function)
        {
            return Application.Current.Dispatcher.Invoke(function);
        }

        public void StartNavigationTo(string path)
        {
            // Startting navigation to path
            Task.Run(() =>
            {
                InUiThread(() =>
                {
                    WebBrowser.Navigate("file:///" + path);
                });
            });
        }

        public void StartHtmlLoading(string html)
        {
            // Marks printing as already started, so the DocumentCompleted that follows this load
            // completes the navigation task but StartPrinting then returns without printing.
            _printing = true;

            Task.Run(() =>
            {
                InUiThread(() => { WebBrowser.LoadHtml(html); });
            });
        }

        /// <summary>
        /// Completes when wb_DocumentCompleted fires for the current job; throws if LockAsync has
        /// not set up the completion source or Unlock has already cleared it.
        /// </summary>
        public async Task WaitForNavigatedEvent()
        {
            if (_documentCompleted == null)
            {
                throw new InvalidOperationException("Document Completed event task is not set. Use LockAsync.");
            }

            // Waiting document to be complete On wb_DocumentCompleted function will call to prinf method when the Event finished
            await _documentCompleted.Task;
        }

        /// <summary>
        /// Completes when OnStateChange reports the success flags, throws TaskCanceledException
        /// when the print dialog is cancelled, and rethrows the stored exception when printing
        /// fails.
        /// </summary>
        public async Task WaitForTargetPrintedEvent()
        {
            if (_printCompleted == null)
            {
                throw new InvalidOperationException("Printing Completed event task is not set. Use LockAsync.");
            }

            await _printCompleted.Task;
        }

        /// <summary>
        /// The volatile _printing flag makes repeated DocumentCompleted events in the same job
        /// print only once; LockAsync and Unlock reset it.
        /// </summary>
        public void StartPrinting()
        {
            if (_printing)
            {
                return;
            }

            _printing = true;

            // Posting through a thread-pool task lets the DocumentCompleted handler return on the
            // dispatcher thread before DoPrint runs there.
            Task.Run(() =>
            {
                try
                {
                    InUiThread(() =>
                    {
                        DoPrint();
                    });
                }
                catch (Exception ex)
                {
                    // Exceptions that DoPrint does not handle itself, such as the
                    // InvalidOperationException for an unsupported target, fault the print task
                    // and run the target's failure callback.
                    ex.Log("Failed to print.");
                    HandleException(ex);
                }
            });
        }

        /// <summary>
        /// Runs for every completed document. TrySetResult ignores repeats, so only the first
        /// completion counts for the navigation task, and then printing is attempted.
        /// </summary>
        private void wb_DocumentCompleted(object sender, GeckoDocumentCompletedEventArgs e)
        {
            _documentCompleted?.TrySetResult(1);

            StartPrinting();
        }

        /// <summary>Prints a test page with the selected form.</summary>
        /// <param name="selectedForm">The selected form.</param>
        /// <returns>A Task.</returns>
        public async Task PrintSetupAsync(PrintingForm selectedForm)
        {
            try
            {
                // A null form ends the call with only a log entry, and nothing is locked or
                // printed.
                if (selectedForm == null)
                {
                    Log.Info("No print forms");
                    return;
                }

                string mainTestFolder = Env.GetTemporalSubDirectory("TestPage");
                UtilsHelper.EnsureExistsAndEmpty(mainTestFolder);
                string testPage = $@"{mainTestFolder}\TestPage.html";
                // The test page is written as plain <html></html> only when the file does not
                // exist yet.
                if (!File.Exists(testPage))
                {
                    using (File.Create(testPage))
                    {
                    }

                    using (StreamWriter sw = new StreamWriter(testPage, true))
                    {
                        sw.WriteLine("<html></html>");
                        sw.Close();
                    }
                }

                Log.Info($"Test page: {testPage}");

                // Uses a PrintingTarget with the default isSilent of false, so when a default
                // printer exists DoPrint turns silent printing off and the dialog can appear.
                await LockAsync(new PrintingTarget(selectedForm));

                try
                {
                    // Printing starts from wb_DocumentCompleted once the page loads, so only the
                    // print task is awaited here.
                    StartNavigationTo(testPage);

                    await WaitForTargetPrintedEvent();
                }
                finally
                {
                    // Unlock runs even when the print task is cancelled or faulted, which releases
                    // the semaphore for the next job.
                    Unlock();
                }
            }
            catch (Exception e)
            {
                // A cancelled dialog arrives here as TaskCanceledException and, like every other
                // failure in this method, is only logged, so PrintSetupAsync does not throw to its
                // caller.
                e.Log("Failed to print test page");
            }
        }

        /// <summary>
        /// Chooses the settings builder by runtime target type. PdfTarget and PreviewTarget derive
        /// from PrintingTarget, so their cases must stay above the PrintingTarget case or they
        /// would be treated as plain prints. DirectSendTarget, or any other GeneralTarget, throws.
        /// </summary>
        private GeckoJobSettings GetCurrentPrintJobSettings(GeneralTarget target)
        {
            switch (target)
            {
                case PdfTarget pdfTarget:
                    return GetExportSettings(pdfTarget);
                case PreviewTarget previewTarget:
                    return GetPreviewSettings(previewTarget);
                case PrintingTarget printingTarget:
                    return GetPrintSettings(printingTarget.Form);
                default:
                    throw new InvalidOperationException("Unknown target for Gecko Settings.");
            }
        }

        /// <summary>Gets the print settings.</summary>
        /// <param name="form">The form.</param>
        /// <returns>The print settings.</returns>
        private PrintingJobSettings GetPrintSettings(PrintingForm form)
        {
            // One PrintingJobSettings is cached per form for the life of this printer and
            // refreshed on every call. The three calls run in this order, so a later step
            // overwrites any attribute that an earlier step also sets, and SetRequiredValues has
            // the last word.
            if (!_printingJobSettings.TryGetValue(form, out var printingJobSettings))
            {
                printingJobSettings = new PrintingJobSettings(SettingsService, _preferences);
                _printingJobSettings.Add(form, printingJobSettings);
            }

            printingJobSettings.UpdateFromPrintingForm(form);
            printingJobSettings.LoadSavedSettings();
            printingJobSettings.SetRequiredValues();

            return printingJobSettings;
        }

        /// <summary>Gets the export settings.</summary>
        /// <param name="target">Target for the.</param>
        /// <returns>An ExportJobSettings.</returns>
        private ExportJobSettings GetExportSettings(PdfTarget target)
        {
            // Export settings are also cached per form. SetToFileName runs on every call, so the
            // cached object always carries the current target's file name.
            if (!_exportJobSettings.TryGetValue(target.Form, out var exportJobSettings))
            {
                // Just use one export settings per form
                exportJobSettings = new ExportJobSettings(SettingsService, _preferences);
                _exportJobSettings.Add(target.Form, exportJobSettings);
            }

            exportJobSettings.UpdateFromPrintingForm(target.Form);
            exportJobSettings.SetToFileName(target.FileName);
            exportJobSettings.SetRequiredValues();

            return exportJobSettings;
        }

        private PreviewJobSettings GetPreviewSettings(PreviewTarget target)
        {
            // Preview settings are not cached: each preview builds a new object whose constructor
            // applies the form, the file name and the required values.
            return new PreviewJobSettings(SettingsService, target.Form, target.FileName, _preferences);
        }

        /// <summary>Print.</summary>
        private void DoPrint()
        {
            // Reads the volatile target once, so an Unlock on another thread during this call does
            // not change which target is used. With no target, as after Unlock, nothing is
            // printed.
            var printingTarget = _printingTarget;
            if (printingTarget == null)
            {
                return;
            }

            var printSettings = GetCurrentPrintJobSettings(printingTarget);

            // The print interface is queried from the browser's current DOM window, so it prints
            // whatever page is loaded at this moment.
            var print = Xpcom.QueryInterface<nsIWebBrowserPrint>(WebBrowser.Window.DomWindow);

            // The silent flag is set only when Gecko reports a non-empty default printer name;
            // otherwise the settings keep their current value, for example true for export and
            // preview settings.
            if (CheckDefaultPrinterExists())
            {
                printSettings.Settings.SetPrintSilentAttribute(printingTarget.IsSilent);
            }

            try
            {
                // This object is passed as the progress listener, so completion arrives later
                // through OnStateChange. Settings are saved only when Print returns without
                // throwing.
                print.Print(printSettings.Settings, this);

                // Save print settings
                SaveSettings(printSettings.Settings, true);
            }
            catch (COMException ex)
            {
                ex.Log("Failed to print test page with a COM error.");
                HandleComException(ex);
            }
        }

        // NOTE: it saves it, so user can select next time and will be already set
        private void SaveSettings(nsIPrintSettings printSettings, bool saveToPref)
        {
            // With saveToPref true, the Gecko settings are written to Gecko preferences with
            // uint.MaxValue, which sets every bit of the flags argument;
            // PrintingJobSettings.LoadSavedSettings reads them back with the same mask. Printer,
            // paper, copies and margins are also copied into the application's print setup, which
            // SetRequiredValues reads for the next job.
            if (saveToPref)
            {
                SettingsService.SavePrintSettingsToPrefs(printSettings, true, uint.MaxValue);
            }

            var printerSetup = _preferences.getPrintSetup();
            printerSetup.setPaperData(printSettings.GetPaperDataAttribute());
            printerSetup.setPrinterName(printSettings.GetPrinterNameAttribute());
            printerSetup.setCopies(printSettings.GetNumCopiesAttribute());

            // PrinterSetup.Margin takes left, top, right and bottom, in that order.
            printerSetup.setMargin(new PrinterSetup.Margin(
                printSettings.GetMarginLeftAttribute(),
                printSettings.GetMarginTopAttribute(),
                printSettings.GetMarginRightAttribute(),
                printSettings.GetMarginBottomAttribute()));

            _preferences.setPrintSetup(printerSetup);
        }

        private void HandleComException(COMException ex)
        {
            // Tried in order: a cancelled dialog first, then a Gecko error code with a known
            // message or name. Anything else is reported with the original exception.
            if (HandleCancelPrintDialog(ex) || HandleGeckoComException(ex))
            {
                return;
            }

            HandleException(ex);
        }

        private bool HandleCancelPrintDialog(COMException ex)
        {
            if (ex.ErrorCode != PrintCancelDialogErrorCode)
            {
                return false;
            }

            // Cancellation is not treated as failure: the target's cancel callback runs and the
            // print task is cancelled instead of faulted.
            _printingTarget?.CancelCallback?.Invoke();
            _printCompleted?.TrySetCanceled();
            return true;
        }

        private bool HandleGeckoComException(COMException ex)
        {
            // The message table is checked first, and the name table only when it has no entry, so
            // a code found in both reports its message.
            if (!GeckoErrors.Messages.TryGetValue(ex.ErrorCode, out var message) &&
                !GeckoErrors.Names.TryGetValue(ex.ErrorCode, out message))
            {
                return false;
            }

            var errorMessage = BuildExceptionMessage(message, ex.ErrorCode);
            HandleException(new Exception(errorMessage));
            return true;
        }

        private string BuildExceptionMessage(string errorMessage, int errorCode)
        {
            // For example, message Out of memory with code 255 gives Out of memory (Error code:
            // 0xFF); a negative code prints as its 32-bit two's-complement hex.
            return $"{errorMessage} (Error code: 0x{errorCode:X})";
        }

        /// <summary>
        /// Shared failure path: the target's failure callback runs, then the print task faults with
        /// ex. TrySetException does nothing if the task has already completed.
        /// </summary>
        private void HandleException(Exception ex)
        {
            _printingTarget?.FailureCallback?.Invoke();
            _printCompleted?.TrySetException(ex);
        }

        /// <summary>Called when the progress state changes.</summary>
        /// <param name="aStateFlags">The state flags.</param>
        public void OnStateChange(nsIWebProgress aWebProgress, nsIRequest aRequest, uint aStateFlags, int aStatus)
        {
            // Detecting State success
            const ulong stateSuccess = 0x20010;
            // All bits of the mask must be present in aStateFlags, so a notification with only
            // some of them is ignored. aStatus is not checked, so any state change that has the
            // full mask completes the job as a success.
            if ((aStateFlags & stateSuccess) != stateSuccess)
            {
                // When now it is still not successful
                return;
            }

            // The target's success callback runs first, then the print task completes;
            // TrySetResult ignores a later duplicate.
            _printingTarget?.SuccessCallback?.Invoke();
            _printCompleted?.TrySetResult(1);
        }

        /// <summary>
        /// Progress, location, status and security notifications are not used.
        /// </summary>
        public void OnProgressChange(nsIWebProgress aWebProgress, nsIRequest aRequest, int aCurSelfProgress, int aMaxSelfProgress, int aCurTotalProgress, int aMaxTotalProgress)
        {
        }

        public void OnLocationChange(nsIWebProgress aWebProgress, nsIRequest aRequest, nsIURI aLocation, uint aFlags)
        {
        }

        public void OnStatusChange(nsIWebProgress aWebProgress, nsIRequest aRequest, int aStatus, string aMessage)
        {
        }

        public void OnSecurityChange(nsIWebProgress aWebProgress, nsIRequest aRequest, uint aState)
        {
        }

        private bool CheckDefaultPrinterExists()
        {
            // A null or empty default printer name counts as no default printer.
            return !string.IsNullOrEmpty(SettingsService.GetDefaultPrinterNameAttribute());
        }

        /// <summary>Disposes this object.</summary>
        public void Dispose()
        {
            // Only the browser this class created is disposed, not a custom one. After this, the
            // next WebBrowser access creates and initializes a new browser.
            _webBrowser?.Dispose();
            _webBrowser = null;
        }

        /// <summary>
        /// Renders the current page to PNG bytes at the requested size on the dispatcher thread.
        /// The browser is resized for the capture, and its previous size is restored in finally
        /// even if rendering throws.
        /// </summary>
        public byte[] DrawImage(int width, int height)
        {
            // Save state
            return InUiThread(() =>
            {
                var size = WebBrowser.Size;
                try
                {
                    WebBrowser.Size = new System.Drawing.Size(width, height);
                    var imageCreator = new ImageCreator(WebBrowser);
                    var result = imageCreator.CanvasGetPngImage((uint) width, (uint) height);

                    // ToArray returns a new array holding the same bytes as result.
                    using var stream = new MemoryStream(result);

                    return stream.ToArray();
                }
                finally
                {
                    WebBrowser.Size = size;
                }
            });
        }
    }
}
