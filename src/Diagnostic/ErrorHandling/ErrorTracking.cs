using System;
using System.IO;
using System.Windows;
using ReadyShipper.Constants;
using Sentry;

namespace ReadyShipper.Diagnostic.ErrorHandling
{
    /// <summary>
    /// Reports errors: to the log always, and to Sentry when an address for it is configured in
    /// the SENTRY_DSN environment variable. Without one, Sentry is never started and nothing is
    /// sent anywhere.
    /// </summary>
    public static class ErrorTracking
    {
        private const string DsnVariable = "SENTRY_DSN";

        private static readonly TimeSpan FlushTimeout = TimeSpan.FromSeconds(2);

        static ErrorTracking()
        {
            var dsn = Environment.GetEnvironmentVariable(DsnVariable);
            if (string.IsNullOrWhiteSpace(dsn))
            {
                return;
            }

            try
            {
                SentrySdk.Init(options =>
                {
                    options.Dsn = dsn;
                    options.Release = typeof(ErrorTracking).Assembly.GetName().Version?.ToString();
                });
            }
            catch (Exception e)
            {
                // A malformed address leaves error tracking off; the program goes on.
                e.Log($"Unable to start error tracking with the address in {DsnVariable}.");
            }
        }

        /// <summary>
        /// A note that goes with the next reported error, to show what led to it.
        /// </summary>
        public static void AddDevMessage(string message, BreadcrumbLevel level = BreadcrumbLevel.Info)
        {
            Log.Debug(message);
            SentrySdk.AddBreadcrumb(message, "dev", level: level);
        }

        /// <summary>
        /// Attaches the file to the errors reported after this call.
        /// </summary>
        public static void CaptureFile(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                return;
            }

            Log.Info("Attaching {0} to the error report.", path);
            SentrySdk.ConfigureScope(scope => scope.AddAttachment(path));
        }

        public static void CaptureFatalExceptionAndExit(Exception exception)
        {
            Capture(exception, null);
            Exit();
        }

        public static void CaptureFatalExceptionWithUserFeedbackAndExit(Exception exception, string message = null)
        {
            CaptureFatalExceptionWithUserFeedback(exception, message, true);
        }

        /// <summary>
        /// Reports the exception and tells the user what failed; with exit, the program then ends.
        /// </summary>
        public static void CaptureFatalExceptionWithUserFeedback(Exception exception, string message, bool exit)
        {
            Capture(exception, message);

            var text = string.IsNullOrWhiteSpace(message) ? "An unexpected error occurred." : message;
            if (!string.IsNullOrWhiteSpace(exception?.Message))
            {
                text += $"\r\n\r\nReason: {exception.Message}";
            }
            if (exit)
            {
                text += "\r\n\r\nThe program will close. Details are in " + Env.NativeLogFilePath;
            }

            try
            {
                MessageBox.Show(text, Messages.DEFAULT_CAPTION, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                // Without a usable UI the error is only in the log.
                e.Log("Unable to show the error message.");
            }

            if (exit)
            {
                Exit();
            }
        }

        private static void Capture(Exception exception, string message)
        {
            exception.Log(message ?? "Fatal error.");

            if (exception == null)
            {
                return;
            }

            SentrySdk.CaptureException(exception, scope =>
            {
                if (!string.IsNullOrWhiteSpace(message))
                {
                    scope.SetExtra("message", message);
                }
            });
        }

        /// <summary>
        /// Sends what is pending and ends the process with a nonzero code, so the exit handler
        /// skips saving settings that may be broken.
        /// </summary>
        private static void Exit()
        {
            SentrySdk.Flush(FlushTimeout);
            Log.Info("Application exit after a fatal error.");
            Environment.Exit(1);
        }
    }
}
