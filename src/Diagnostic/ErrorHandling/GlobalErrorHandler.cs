using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace ReadyShipper.Diagnostic.ErrorHandling
{
    /// <summary>
    /// Handlers for exceptions that no code catches, outside the WPF dispatcher (which the
    /// application handles itself).
    /// </summary>
    public static class GlobalErrorHandler
    {
        [Flags]
        private enum ErrorModes : uint
        {
            FailCriticalErrors = 0x0001,
            NoGpFaultErrorBox = 0x0002,
            NoOpenFileErrorBox = 0x8000
        }

        [DllImport("kernel32.dll")]
        private static extern ErrorModes SetErrorMode(ErrorModes mode);

        public static void SetupGlobalExceptionHandlers()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        /// <summary>
        /// Stops Windows from showing its own crash and missing-disk dialogs, so a failure is
        /// reported only by the program.
        /// </summary>
        public static void DisableErrorDialog()
        {
            try
            {
                SetErrorMode(ErrorModes.FailCriticalErrors | ErrorModes.NoGpFaultErrorBox | ErrorModes.NoOpenFileErrorBox);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                e.Log("Unable to turn off the system error dialogs.");
            }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The runtime ends the process after this handler in any case.
            var exception = e.ExceptionObject as Exception ?? new Exception($"Unhandled non-exception object: {e.ExceptionObject}");
            ErrorTracking.CaptureFatalExceptionAndExit(exception);
        }

        /// <summary>
        /// A failed background task that nobody awaited is logged and does not end the program.
        /// </summary>
        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            e.Exception.Log("Unobserved exception in a background task.");
            e.SetObserved();
        }
    }
}
