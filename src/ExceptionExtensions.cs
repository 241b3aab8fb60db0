using System;
using System.Net;
using System.Threading.Tasks;

namespace ReadyShipper
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Writes the exception with its stack trace to the log, after the message if one is
        /// given.
        /// </summary>
        public static void Log(this Exception exception, string message = null)
        {
            if (exception == null)
            {
                return;
            }

            global::ReadyShipper.Log.Error(string.IsNullOrWhiteSpace(message)
                ? exception.ToUnhandledString()
                : message + Environment.NewLine + exception.ToUnhandledString());
        }

        /// <summary>
        /// The message of the innermost exception this one wraps, or its own when it wraps none.
        /// </summary>
        public static string RootCauseMessage(this Exception exception)
        {
            var root = exception;
            while (root.InnerException != null)
            {
                root = root.InnerException;
            }

            return root.Message;
        }

        /// <summary>
        /// True when the exception, or one it wraps, is a timeout of a network call.
        /// </summary>
        public static bool IsNetworkTimeout(this Exception exception)
        {
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (current is TimeoutException || current is TaskCanceledException)
                {
                    return true;
                }

                if (current is WebException webException && webException.Status == WebExceptionStatus.Timeout)
                {
                    return true;
                }

                if (current is AggregateException aggregate && aggregate.InnerExceptions.Count > 1)
                {
                    foreach (var inner in aggregate.InnerExceptions)
                    {
                        if (inner.IsNetworkTimeout())
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Type, message and stack trace of the exception and of every exception it wraps.
        /// </summary>
        public static string ToUnhandledString(this Exception exception)
        {
            return exception == null ? string.Empty : $"{exception.GetType().FullName}: {exception}";
        }
    }
}
