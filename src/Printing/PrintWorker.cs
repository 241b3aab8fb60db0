/*
 * Runs one background loop that takes print, direct-send, export and preview operations from two
 * blocking queues and carries them out one at a time. The Enqueue methods add operations, and
 * RunAsync takes them with TakeFromAny. DoPrintAsync then sends HTML form jobs to DoPngPrintAsync
 * and raw ZPL jobs to DoZplPrintAsync. HTML forms are rendered into a per-order temp folder and
 * printed through a shared GeckoHtmlPrinter, which every print and PNG conversion locks before use
 * and unlocks in a finally block. A failed or canceled operation marks its batch id, so later
 * queued operations of that batch are canceled without running. Start must be called before queued
 * work is processed, and Stop cancels the token that the loop's blocking take observes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using Gecko;
using ReadyShipper.Constants;
using ReadyShipper.Events;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Printing.Events;
using ReadyShipper.Printing.FormRenders;
using ReadyShipper.Printing.Gecko;
using ReadyShipper.Printing.Operations;
using ReadyShipper.Printing.RawPrinter;
using ReadyShipper.Printing.Targets;
using com.nortetor.cordage.config;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.printing;
using com.nortetor.cordage.shipping;
using com.nortetor.cordage.util;
using com.nortetor.cordage.util.dbtypes;
using java.nio.file;
using Order = ReadyShipper.Model.Order;
using ShippingProfile = com.nortetor.cordage.config.ShippingProfile;

namespace ReadyShipper.Printing
{
	/// <summary>
	/// Also acts as the HTML-to-PNG service through the explicit convertToPng member further down.
	/// </summary>
	public class PrintWorker : IHtmlToImageService
	{
		/// <summary>
		/// RunAsync treats Failed and Canceled alike: either one marks the operation's batch so
		/// that the rest of the batch is skipped.
		/// </summary>
		public enum PrintResult { Succeeded, Failed, Canceled }

		/// <summary>
		/// Set by the worker loop to the running operation's order and cleared after a failure, or
		/// when the printing queue is empty after an operation.
		/// </summary>
		public Order CurrentlyPrinting { get; private set; }
		public bool DevSavePrintHtml { get; set; }

		private Preferences _preferences;

		private Task _task;
		/// <summary>
		/// Backing counter for GetNewBatchId, so the first id handed out is 1.
		/// </summary>
		private long _lastCreatedBatchId;

		private CancellationTokenSource _cancellationTokenSource;
		private GeckoHtmlPrinter _geckoHtmlPrinter;
		private PrintingSettings _printingSettings;
		/// <summary>
		/// Stores the printer from the last interactive selection, so later silent ZPL sends use it
		/// ahead of the preferences printer.
		/// </summary>
		private string _lastSelectedPrinter;

		/// <summary>
		/// Created on first use from the preferences, then shared by all printing and PNG
		/// conversion, each of which takes its lock.
		/// </summary>
		public virtual GeckoHtmlPrinter GeckoHtmlPrinter => _geckoHtmlPrinter ?? (_geckoHtmlPrinter = new GeckoHtmlPrinter(_preferences));
		public PrintingSettings Settings => _printingSettings ?? (_printingSettings = new PrintingSettings(_preferences));

		/// <summary>
		/// Both queues are drained by RunAsync. The preview queue is passed first in the array it
		/// waits on.
		/// </summary>
		private readonly BlockingCollection<GeneralOperation> _printingQueue = new BlockingCollection<GeneralOperation>();
		private readonly BlockingCollection<GeneralOperation> _previewQueue = new BlockingCollection<GeneralOperation>();

		public event OrderPrintingStartingEventHandler OrderPrintingStarting;
		public event OrderPrintingCompletedEventHandler OrderPrintingCompleted;
		public event MessagePostedEventHandler MessagePosted;
		public event PrintingFailedEventHandler PrintingFailed;
		public event PrintingActivityChangedEventHandler PrintingActivityChanged;

		public ISelectPrinterHandler SelectPrinterHandler { get; set; }

		public PrintWorker(Preferences preferences)
		{
			_preferences = preferences;
		}

		/// <summary>
		/// Interlocked increment gives concurrent callers distinct ids. Operations that share an id
		/// form a batch that one failure cancels.
		/// </summary>
		public long GetNewBatchId()
		{
			return Interlocked.Increment(ref _lastCreatedBatchId);
		}

		public virtual void Start()
		{
			_cancellationTokenSource = new CancellationTokenSource();
			_task = Task.Factory.StartNew(
				() => RunAsync(_cancellationTokenSource),
				CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
		}

		/// <summary>
		/// Only requests cancellation. An operation already running stops only at DoPngPrintAsync's
		/// cancellation checks.
		/// </summary>
		public virtual void Stop()
		{
			_cancellationTokenSource?.Cancel();
		}

		public void EnqueuePrint(Order order, long? batchId, bool silent, PrintingForm printingForm)
		{
			_printingQueue.Add(new PrintingOperation(order, batchId, silent, printingForm));
		}

		/// <summary>
		/// Looks the order up in the order buffer and quietly drops the request if it or its
		/// CordageOrder is missing.
		/// </summary>
		public void EnqueueSilentPrint(long id)
		{
			var order = OrderBuffer.Instance.GetOrderById(id);
			if (order?.CordageOrder == null) return;
			EnqueueSilentPrint(order);
		}

		/// <summary>
		/// order.CordageOrder must not be null, because GetSelectedForm reads its shipping profile.
		/// </summary>
		public virtual void EnqueueSilentPrint(Order order)
		{
			var form = GetSelectedForm(order.CordageOrder);
			if (form == null)
			{
				Log.Info("No print forms");
				return;
			}

			_printingQueue.Add(new PrintingOperation(order, null, true, form));
		}

		public void EnqueueSilentPrint(Order order, PrintingForm printingForm)
		{
			_printingQueue.Add(new PrintingOperation(order, null, true, printingForm));
		}

		/// <summary>
		/// Example: a profile whose form style exactly equals the Path of a form in AllLabelForms
		/// yields that form. An absent profile, an empty style or a style that matches no form
		/// falls back to Settings.SelectedForm, which callers check for null.
		/// </summary>
		public virtual PrintingForm GetSelectedForm(com.nortetor.cordage.orders.Order order)
		{
			// if mapping defined, than use printing form from active profile's FormStyle property... 
			var profile = PreferencesProvider.getPreferences().getShippingProfileById(order.getEffectiveShippingProfile());
			if (profile.isPresent() && !String.IsNullOrEmpty(((ShippingProfile)profile.get()).getFormStyle().toString()))
			{
				var formStyle = ((ShippingProfile)profile.get()).getFormStyle().toString();
				return Settings.AllLabelForms.Find(delegate (PrintingForm f) { return formStyle.Equals(f.Path); }) ?? Settings.SelectedForm;
			}

			 // ...otherwise use printing form selected in a printing dialog
			return Settings.SelectedForm;
		}

		/// <summary>
		/// Completes when the operation reports success, failure or cancellation. If none of those
		/// callbacks is ever invoked, the returned task never completes.
		/// </summary>
		public virtual async Task EnqueuePrintAndWaitAsync(Order order, long? batchId, bool silent, PrintingForm printingForm)
		{
			using (var signal = new SemaphoreSlim(0, 1))
			{
				bool isRaised = false;

				// The isRaised flag stops a second callback from releasing the semaphore beyond
				// its maximum of 1, which would throw SemaphoreFullException.
				Action raisePrintingCompleted = () =>
				{
					if (isRaised) return;
					isRaised = true;
					signal.Release();
				};

				_printingQueue.Add(new PrintingOperation(order, batchId, silent, printingForm)
					.WithSuccessCallback(raisePrintingCompleted)
					.WithFailureCallback(raisePrintingCompleted)
					.WithCancelCallback(raisePrintingCompleted));

				await signal.WaitAsync();
			}
		}

		/// <summary>
		/// Same wait pattern as EnqueuePrintAndWaitAsync, applied to a raw ZPL send.
		/// </summary>
		public virtual async Task EnqueueDirectSendAndWaitAsync(Order order, long? batchId, bool silent)
		{
			using (var signal = new SemaphoreSlim(0, 1))
			{
				var isRaised = false;

				Action raisePrintingCompleted = () =>
				{
					if (isRaised) return;
					isRaised = true;
					signal.Release();
				};

				_printingQueue.Add(new DirectSendOperation(order, batchId, silent)
					.WithSuccessCallback(raisePrintingCompleted)
					.WithFailureCallback(raisePrintingCompleted)
					.WithCancelCallback(raisePrintingCompleted));

				await signal.WaitAsync();
			}
		}


		public void EnqueueExport(Order order, string fileName, PrintingForm printingForm)
		{
			_printingQueue.Add(new ExportOperation(order, fileName, printingForm));
		}

		/// <summary>
		/// The callbacks let the preview caller react once the worker loop has processed the
		/// operation.
		/// </summary>
		public void EnqueuePreview(Order order, string fileName, PrintingForm printingForm, Action successCallback, Action failureCallback, Action cancelCallback)
		{
			_previewQueue.Add(new PreviewOperation(order, fileName, printingForm)
				.WithSuccessCallback(successCallback)
				.WithFailureCallback(failureCallback)
				.WithCancelCallback(cancelCallback)
			);
		}

		private async Task RunAsync(CancellationTokenSource cancellSource)
		{
			Log.Info($"PrintWorker {this} started.");
			CurrentlyPrinting = null;
			// Remembers only the most recent failed or canceled batch, and operations without a
			// batch id are never skipped.
			long? canceledBatchId = null;
			var printingQueues = new[] { _previewQueue, _printingQueue };
			while (true) // Cannot properly handle manual printing cancelation here. (Ctrl+R)
			{
				GeneralOperation op;
				try
				{
					// Blocks this thread until either queue has an item. Cancelling the token ends
					// the loop through the catch below.
					BlockingCollection<GeneralOperation>.TakeFromAny(printingQueues, out op, cancellSource.Token);
				}
				catch (OperationCanceledException)
				{
					break;
				}

				// Example: an op of batch 7 fails, so canceledBatchId becomes 7. The next op of
				// batch 7 only gets its cancel callback, while an op of batch 8 runs normally.
				if (op.BatchId != null && op.BatchId == canceledBatchId)
				{
					op.CancelCallback?.Invoke();
					continue;
				}

				CurrentlyPrinting = op.Order;
				PrintingActivityChanged?.Invoke(true, op.Order.OrderNumber, op.IsSampleOrder);
				var result = await DoPrintAsync(op, cancellSource);
				if (result != PrintResult.Succeeded)
				{
					// A failure of an operation with no batch id resets this to null, and a
					// success never changes it.
					canceledBatchId = op.BatchId;
				}

				// Activity is reported as ended only when no print is waiting or this one did not
				// succeed, so consecutive queued prints appear as one activity. Items waiting in
				// the preview queue are not counted.
				if (_printingQueue.Count == 0 || result != PrintResult.Succeeded)
				{
					CurrentlyPrinting = null;
					PrintingActivityChanged?.Invoke(false, null, false);
				}
			}
			Log.Info($"PrintWorker {this} ended.");
		}

		/// <summary>
		/// Chooses the path by operation type. An unknown type is logged and failed without any of
		/// its callbacks being invoked.
		/// </summary>
		public async Task<PrintResult> DoPrintAsync(GeneralOperation op, CancellationTokenSource cancelSource)
		{
			switch (op)
			{
				case PrintingOperation oop:
					return await DoPngPrintAsync(oop, new OrderFormRenderer(), cancelSource);

				case DirectSendOperation dop:
					return await DoZplPrintAsync(dop, cancelSource);

				default:
					Log.Error($"Unknown operation. {op.GetType()}");
					return PrintResult.Failed;
			}
		}

		/// <summary>
		/// Checks the form, empties a per-order temp folder, renders the form into it, prints the
		/// output file through Gecko, then deletes the folder unless DevSavePrintHtml keeps it.
		/// OrderPrintingStarting and the finally's OrderPrintingCompleted fire for every exit.
		/// </summary>
		public async Task<PrintResult> DoPngPrintAsync(PrintingOperation op, IFormRenderer render, CancellationTokenSource cancellSource)
		{
			Log.Info($"PrintWorker operation: [{op.GetDescription()}]");
			var order = op.Order;
			OrderPrintingStarting?.Invoke(order);

			try
			{
				if (op.PrintingForm == null)
				{
					Log.Info("No print forms");
					op.FailureCallback?.Invoke();
					return PrintResult.Failed;
				}

				var formPath = op.PrintingForm.Path;

				Log.Info($"Printing ... rcId: {order.CordageOrder.getReadyCloudId()}");
				// These cancellation returns invoke no operation callback, and neither does the
				// TaskCanceledException catch.
				if (cancellSource?.IsCancellationRequested ?? false)
					return PrintResult.Canceled;

				// The folder is keyed by the order's getReadyCloudId value, so two operations on
				// the same order reuse and empty the same folder.
				var absolutePath = Env.GetTemporalSubDirectory(string.Concat(order.CordageOrder.getReadyCloudId()));
				// for preview make sure that assets wil be copied again from Env.getAssetsDir() 
				UtilsHelper.EnsureExistsAndEmpty(absolutePath);

				if (cancellSource?.IsCancellationRequested ?? false)
					return PrintResult.Canceled;

				// Sample orders are rendered directly. Real orders go through the order-buffer
				// lock, which also stamps the print date.
				var outputFile = op.IsSampleOrder
					? RenderOrder(render, Paths.get(formPath), Paths.get(absolutePath), order.CordageOrder)
					: LockAndRenderOrder(render, Paths.get(formPath), Paths.get(absolutePath), order);

				if (cancellSource?.IsCancellationRequested ?? false)
					return PrintResult.Canceled;

				// LockAndRenderOrder gives no file when the order lock yields no order.
				if (outputFile == null)
				{
					op.FailureCallback?.Invoke();
					return PrintResult.Failed;
				}

				await PngPrintAsync(outputFile, op.CreatePrintingTarget());

				if (DevSavePrintHtml)
				{
					MessagePosted?.Invoke($"Order <i>{order.OrderNumber}</i> HTML written to <a href='{absolutePath}'>{absolutePath}</a>.", SeverityLevel.Info, Brushes.Green);
				}
				else
				{
					// Recursive delete removes the rendered HTML and any copied assets.
					System.IO.Directory.Delete(absolutePath, true);
				}

				// Export and plain print post a message, while preview posts nothing.
				if (op is ExportOperation eOp)
				{
					var fileName = eOp.FileName;
					MessagePosted?.Invoke($"Order <i>{order.OrderNumber}</i> exported to <a href='{fileName}'>{fileName}</a>.", SeverityLevel.Warn, Brushes.Green);
				}
				else if (op is PreviewOperation) // do not inform todolists when previewing
				{
				}
				else
				{
					MessagePosted?.Invoke($"Order <i>{order.OrderNumber}</i> printed.", SeverityLevel.Warn, Brushes.Green);
				}

				return PrintResult.Succeeded;
			}
			catch (TaskCanceledException)
			{
				return PrintResult.Canceled;
			}
			catch (Exception e)
			{
				e.Log();
				PrintingFailed?.Invoke($"There was an error trying to {op.GetDescription()}: {e.Message}");

				op.FailureCallback?.Invoke();

				return PrintResult.Failed;
			}
			finally
			{
				OrderPrintingCompleted?.Invoke(order);
			}
		}

		/// <summary>
		/// Unlike the PNG path, it has no cancellation checks between steps. When the send returns
		/// Canceled, no message is posted.
		/// </summary>
		public async Task<PrintResult> DoZplPrintAsync(DirectSendOperation op, CancellationTokenSource cancelSource)
		{
			Log.Info($"PrintWorker operation: [{op.GetDescription()}]");
			var order = op.Order;
			OrderPrintingStarting?.Invoke(order);

			try
			{
				Log.Info($"ZPL Printing ... rcId: {order.CordageOrder.getReadyCloudId()}");

				var rawData = op.IsSampleOrder
					? PrepareRawDataToPrint(order.CordageOrder)
					: LockAndPrepareRawDataToPrint(order);

				// LockAndPrepareRawDataToPrint gives no data when the order lock yields no order,
				// and an order with no ZPL label gives an empty list.
				if (rawData == null || rawData.Count == 0)
				{
					op.FailureCallback?.Invoke();
					return PrintResult.Failed;
				}

				// The document name comes from the operation and is passed along with the ZPL
				// strings to the raw printer send.
				var result = await ZplPrintAsync(op.GenerateDocumentName(), rawData, op.CreatePrintingTarget(), cancelSource);

				if (result == PrintResult.Succeeded)
				{
					MessagePosted?.Invoke($"Order <i>{order.OrderNumber}</i> printed in ZPL format.", SeverityLevel.Warn, Brushes.Green);
				}
				else if (result == PrintResult.Failed)
				{
					PrintingFailed?.Invoke($"There was an error trying to {op.GetDescription()}.");
				}

				return result;

			}
			catch (Exception e)
			{
				e.Log();
				PrintingFailed?.Invoke($"There was an error trying to {op.GetDescription()}: {e.Message}");

				op.FailureCallback?.Invoke();

				return PrintResult.Failed;
			}
			finally
			{
				OrderPrintingCompleted?.Invoke(order);
			}
		}

		protected virtual string RenderOrder(IFormRenderer render, java.nio.file.Path formPath, java.nio.file.Path path, com.nortetor.cordage.orders.Order cordageOrder)
		{
			return render.Render(formPath, path, cordageOrder);
		}

		/// <summary>
		/// Renders while holding the order's buffer lock. The print date is set to now only after
		/// rendering returns, so a render that throws leaves the date unchanged.
		/// </summary>
		protected virtual string LockAndRenderOrder(IFormRenderer render, java.nio.file.Path formPath, java.nio.file.Path path, Order order)
		{
			using (var orderLock = OrderBuffer.Lock(order.CordageOrder))
			{
				if (orderLock.Order == null)
				{
					Log.Info("No order to print.");
					return null;
				}

				var outPutFile = RenderOrder(render, formPath, path, order.CordageOrder);

				// The date is written to the order object held by the lock, not to the order that
				// was passed in.
				orderLock.Order.setPrintDate(DBDate.of(CordageExtensions.ToJodaDateTime(DateTime.Now)));

				return outPutFile;
			}
		}

		public async Task PrintSetupAsync()
		{
			await GeckoHtmlPrinter.PrintSetupAsync(Settings.SelectedForm);
		}

		/// <summary>
		/// Takes the Gecko printer's lock before navigating to the rendered file and always
		/// releases it in finally, even if waiting for the printed event throws.
		/// </summary>
		public virtual async Task PngPrintAsync(string filePath, GeneralTarget target)
		{
			await GeckoHtmlPrinter.LockAsync(target, null);
			try
			{
				GeckoHtmlPrinter.StartNavigationTo(filePath);
				await GeckoHtmlPrinter.WaitForTargetPrintedEvent();
			}
			finally
			{
				GeckoHtmlPrinter.Unlock();
			}
		}

		/// <summary>
		/// Prints content already loaded in the given browser instead of navigating to a file.
		/// </summary>
		public virtual async Task PngPrintAsync(GeckoWebBrowser customWebBrowser, GeneralTarget target)
		{
			await GeckoHtmlPrinter.LockAsync(target, customWebBrowser);
			try
			{
				GeckoHtmlPrinter.StartPrinting();
				await GeckoHtmlPrinter.WaitForTargetPrintedEvent();
			}
			finally
			{
				GeckoHtmlPrinter.Unlock();
			}
		}

		/// <summary>
		/// Takes the same Gecko printer lock as the HTML paths while it chooses a printer and sends
		/// raw data.
		/// </summary>
		public virtual async Task<PrintResult> ZplPrintAsync(string documentName, List<string> rawData, GeneralTarget target, CancellationTokenSource cancelSource)
		{
			await GeckoHtmlPrinter.LockAsync(target, null);
			try
			{
				var printerName = GetSelectedPrinter(target.IsSilent);
				if (string.IsNullOrWhiteSpace(printerName))
				{
					// No printer chosen cancels this print (and the rest of its batch), not the
					// worker's loop.
					target.CancelCallback?.Invoke();

					return PrintResult.Canceled;
				}

				return RawPrinterHelper.SendStringToPrinter(printerName, documentName, rawData, target)
					? PrintResult.Succeeded
					: PrintResult.Failed;
			}
			finally
			{
				GeckoHtmlPrinter.Unlock();
			}
		}


		/// <summary>
		/// Silent sends never prompt: they reuse the last chosen printer or fall back to the print
		/// setup's printer name. Interactive sends store the handler's answer even when it is null,
		/// so a canceled pick clears the remembered printer.
		/// </summary>
		private string GetSelectedPrinter(bool isSilent)
		{
			if (isSilent)
				return _lastSelectedPrinter ?? _preferences.getPrintSetup().getPrinterName();


			return _lastSelectedPrinter = SelectPrinterHandler?.Select();
		}

		/// <summary>
		/// Loads the HTML into the shared browser, waits for navigation, then draws an image at the
		/// given width and height while still holding the lock.
		/// </summary>
		public async Task<byte[]> ConvertToPng(string html, int width, int height)
		{
			await GeckoHtmlPrinter.LockAsync(null, null);
			try
			{
				GeckoHtmlPrinter.StartHtmlLoading(html);
				await GeckoHtmlPrinter.WaitForNavigatedEvent();
				return GeckoHtmlPrinter.DrawImage(width, height);
			}
			finally
			{
				GeckoHtmlPrinter.Unlock();
			}
		}

		/// <summary>
		/// Blocks the caller on the async conversion through Result, so exceptions arrive wrapped
		/// in an AggregateException.
		/// </summary>
		byte[] IHtmlToImageService.convertToPng(string html, int width, int height)
		{
			return ConvertToPng(html, width, height).Result;
		}

		/// <summary>
		/// Returns false for a null order or a missing CordageOrder, and otherwise asks the order's
		/// shipping module.
		/// </summary>
		public virtual bool HasAnyZplLabel(Order order)
		{
			var cordageOrder = order?.CordageOrder;
			if (cordageOrder == null) return false;

			var module = CoreShipHandler.getShippingModuleForOrder(cordageOrder);
			return module.hasAnyZplLabel(cordageOrder);
		}

		/// <summary>
		/// If the carrier's module lacks ZPL support, returns one placeholder label so the send
		/// still prints. Otherwise returns one ZPL string per visible box the module has a label
		/// for, e.g. 3 visible boxes with labels on 2 give 2 strings. An empty list makes
		/// DoZplPrintAsync fail the operation.
		/// </summary>
		public List<string> PrepareRawDataToPrint(com.nortetor.cordage.orders.Order cordageOrder)
		{
			var module = CoreShipHandler.getShippingModuleForOrder(cordageOrder);

			if (!module.isZplLabelSupported())
			{
				return new List<string> { BuildNotSupportedPage() };
			}

			var rawData = cordageOrder
				.getVisibleBoxes()
				.Where(box => module.hasZplLabel(box))
				.Select(box => module.makeZplLabel(box, false))
				.ToList();

			return rawData;
		}
		/// <summary>
		/// Builds a single ZPL label, opened with ^XA and closed with ^XZ, carrying a two-line text
		/// message.
		/// </summary>
		public string BuildNotSupportedPage()
		{
			return new StringBuilder()
				.AppendLine("^XA")
				.AppendLine()
				.AppendLine("^CF0,50")
				.AppendLine("^FO170,450^FDZPL is not supperted^FS")
				.AppendLine("^CF0,50")
				.AppendLine("^FO160,550^FDfor the selected carrier.^FS")
				.AppendLine()
				.AppendLine("^XZ")
				.ToString();
		}

		/// <summary>
		/// Same lock-then-stamp order as LockAndRenderOrder, with the print date set only after the
		/// raw data has been built.
		/// </summary>
		protected virtual List<string> LockAndPrepareRawDataToPrint(Order order)
		{
			using (var orderLock = OrderBuffer.Lock(order.CordageOrder))
			{
				if (orderLock.Order == null)
				{
					Log.Info("No order to print.");
					return null;
				}

				var rawData = PrepareRawDataToPrint(order.CordageOrder);

				orderLock.Order.setPrintDate(DBDate.of(CordageExtensions.ToJodaDateTime(DateTime.Now)));

				return rawData;
			}
		}
	}
}
