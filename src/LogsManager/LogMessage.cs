using System.Windows.Media;

namespace ReadyShipper.LogsManager
{
    /// <summary>
    /// One line for the message console: its text, the time shown before it and its color. A null
    /// date or color leaves the console's own default.
    /// </summary>
    public class LogMessage
    {
        public string Message { get; }

        public string Date { get; }

        public Brush TextColor { get; }

        public LogMessage(string message, string date = null, Brush textColor = null)
        {
            Message = message;
            Date = date;
            TextColor = textColor;
        }
    }
}
