/*
 * Handler signature receiving a sender, message text and an integer severity level.
 */
using System;

namespace ReadyShipper.Diagnostic.Events
{
    public delegate void LogAddingEventHandler(Object sender, String message, int severityLevel);
}
