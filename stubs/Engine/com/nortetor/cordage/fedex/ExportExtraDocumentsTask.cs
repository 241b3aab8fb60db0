// Stand-in for the shipping engine (com.nortetor.*): saves the FedEx shipping documents (invoices, forms) of orders.
using com.nortetor.cordage.core;

namespace com.nortetor.cordage.fedex
{
    public class ExportExtraDocumentsTask
    {
        public ExportExtraDocumentsTask(long[] orderIds)
        {
        }

        public BackgroundTask asBackgroundTask() => new BackgroundTask(run);

        // The documents come from FedEx with the labels; the stand-in has none to save.
        private void run()
        {
        }
    }
}
