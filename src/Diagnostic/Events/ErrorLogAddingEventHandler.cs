/*
 * Handler signature receiving a sender and an error message text.
 */
using System;

namespace ReadyShipper.Diagnostic.Events
{
    public delegate void ErrorLogAddingEventHandler(Object sender, String message);
}
