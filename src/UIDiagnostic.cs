/*
 * Shows message boxes and logs them. Error, Warning, Info and Ask pass their text and arguments
 * through Compose, which returns the text and may set a caption, then hand both to Show. The
 * exception overloads of Error skip Compose and build the text from the given message and the
 * exception's own message. Show moves the call onto the UI thread and puts in the default caption
 * when none was set.
 */
using System;
using System.Linq;
using System.Windows;
using ReadyShipper.Constants;

namespace ReadyShipper
{
    /// <summary>
    /// Message boxes for the user. Each one is also written to the log. Texts with arguments are
    /// formatted like string.Format; a single argument given with a text that has no "{0}" is the
    /// caption instead.
    /// </summary>
    public static class UIDiagnostic
    {
        public static void Error(Exception exception)
        {
            Error(exception, null);
        }

        public static void Error(Exception exception, string message)
        {
            // With a null exception nothing is logged here, but the box is still shown.
            exception?.Log(message);

            var reason = exception?.Message;
            // For example, "Save failed" with reason "Timeout" gives "Save failed", a blank line,
            // then "Reason: Timeout"; a blank message shows the reason alone.
            var text = string.IsNullOrWhiteSpace(message)
                ? reason
                : string.IsNullOrWhiteSpace(reason) ? message : $"{message}\r\n\r\nReason: {reason}";

            Show(text, null, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void Error(string message, params object[] args)
        {
            var text = Compose(message, args, out var caption);
            Log.Error(text);
            Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void Warning(string message, params object[] args)
        {
            var text = Compose(message, args, out var caption);
            Log.Warn(text);
            Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static void Info(string message, params object[] args)
        {
            var text = Compose(message, args, out var caption);
            Log.Info(text);
            Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// True when the user answers Yes.
        /// </summary>
        public static bool Ask(string message, params object[] args)
        {
            var text = Compose(message, args, out var caption);
            Log.Info($"Question: {text}");
            return Show(text, caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        private static string Compose(string message, object[] args, out string caption)
        {
            caption = null;
            if (args == null || args.Length == 0)
            {
                return message;
            }

            // For example, Error("Cannot open file", "Import") uses "Import" as the caption, while
            // Error("Cannot open {0}", "a.csv") formats the text.
            if (args.Length == 1 && args[0] is string title && message?.Contains("{0") != true)
            {
                caption = title;
                return message;
            }

            try
            {
                // A FormatException, such as from a placeholder with no matching argument, falls
                // back to the unformatted text rather than failing.
                return string.Format(message ?? string.Empty, args);
            }
            catch (FormatException)
            {
                return message;
            }
        }

        /// <summary>
        /// Runs on the UI thread and, when there is one, over the active window.
        /// </summary>
        private static MessageBoxResult Show(string text, string caption, MessageBoxButton buttons, MessageBoxImage image)
        {
            var dispatcher = Application.Current?.Dispatcher;
            // Invoke blocks until the box is closed, so Ask still gets the user's answer when
            // called off the UI thread.
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                return dispatcher.Invoke(() => Show(text, caption, buttons, image));
            }

            caption = caption ?? Messages.DEFAULT_CAPTION;
            // With no active window, the box is shown without an owner.
            var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive);

            return owner != null
                ? MessageBox.Show(owner, text ?? string.Empty, caption, buttons, image)
                : MessageBox.Show(text ?? string.Empty, caption, buttons, image);
        }
    }
}
