/*
 * Delegate raised on completion, passing the list of order ids that were processed.
 */
using System.Collections.Generic;

namespace ReadyShipper.ViewModels.Dialogs.ProgressBar
{
    public delegate void CompletedEventHandler(List<long> processedOrderIds);
}
