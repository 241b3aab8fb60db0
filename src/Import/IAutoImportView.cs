/*
 * View contracts: one holds the auto-import period, source and destination folders; the other
 * exposes the order map, progress value and maximum, a cancel flag, order ID range, file name and
 * step text.
 */
namespace ReadyShipper.Import
{
    public interface IAutoImportView
    {
        string SelectedPeriod { get; set; }
        string SourceFolder { get; set; }
        string DestinationFolder { get; set; }
    }

    public interface IImportView
    {
        Model.Import.OrderMap ImportMap { get; }
        double ProgressValue { get; set; }
        int ProgressMaximum { get; set; }
        bool IsCancelled { get; set; }
        string OrderStartId { get; set; }
        string OrderEndId { get; set; }
        string FileName { get; set; }
        string StepDescription { get; set; }
    }
}
