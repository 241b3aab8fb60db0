/*
 * Handler for a posted message, severity level and optional brush defaulting null.
 */
using System.Windows.Media;

namespace ReadyShipper.Events
{
    public delegate void MessagePostedEventHandler(string message, int severityLevel, Brush textColor = null);
}
