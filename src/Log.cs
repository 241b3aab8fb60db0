using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace ReadyShipper
{
    /// <summary>
    /// The program's own log. Each line goes to the log file at Env.NativeLogFilePath and to the
    /// trace listeners, so the log window shows it too. Messages with arguments are formatted
    /// like string.Format.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// A log file larger than this is moved aside to a ".old" file when logging starts.
        /// </summary>
        private const long MaxFileSize = 10 * 1024 * 1024;

        private static readonly object _lock = new object();

        public static void Init()
        {
            lock (_lock)
            {
                try
                {
                    // Env creates the logs folder before it gives out the path.
                    var path = Env.NativeLogFilePath;
                    var file = new FileInfo(path);
                    if (file.Exists && file.Length > MaxFileSize)
                    {
                        var oldPath = path + ".old";
                        File.Delete(oldPath);
                        file.MoveTo(oldPath);
                    }
                }
                catch (IOException e)
                {
                    System.Diagnostics.Trace.WriteLine($"Unable to prepare the log file: {e.Message}");
                }
                catch (UnauthorizedAccessException e)
                {
                    System.Diagnostics.Trace.WriteLine($"Unable to prepare the log file: {e.Message}");
                }
            }
        }

        public static void Trace(string message, params object[] args) => Write("TRACE", message, args);

        public static void Debug(string message, params object[] args) => Write("DEBUG", message, args);

        public static void Info(string message, params object[] args) => Write("INFO", message, args);

        public static void Warn(string message, params object[] args) => Write("WARN", message, args);

        public static void Error(string message, params object[] args) => Write("ERROR", message, args);

        private static void Write(string level, string message, object[] args)
        {
            var text = Format(message, args);
            var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1,-5} [{2}] {3}",
                DateTime.Now, level, Thread.CurrentThread.ManagedThreadId, text);

            lock (_lock)
            {
                try
                {
                    File.AppendAllText(Env.NativeLogFilePath, line + Environment.NewLine, Encoding.UTF8);
                }
                catch (IOException)
                {
                    // A locked or missing log file must never stop the program; the line still
                    // reaches the trace listeners below.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }

            System.Diagnostics.Trace.WriteLine(line);
        }

        /// <summary>
        /// Without arguments the message is taken as it is, so braces in it need no escaping. A
        /// message that does not fit its arguments is logged with the arguments appended.
        /// </summary>
        private static string Format(string message, object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return message ?? string.Empty;
            }

            try
            {
                return string.Format(CultureInfo.InvariantCulture, message ?? string.Empty, args);
            }
            catch (FormatException)
            {
                return message + " " + string.Join(", ", args);
            }
        }
    }
}
