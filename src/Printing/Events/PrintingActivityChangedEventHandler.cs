/*
 * Handler told whether printing is active, for which order number, and if sample.
 */
using System;

namespace ReadyShipper.Printing.Events
{
    public delegate void PrintingActivityChangedEventHandler(Boolean isActive, String orderNumber, Boolean isSample);
}
