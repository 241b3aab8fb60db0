/*
 * Exposes an optional source limit and an optional last id, each null when absent.
 */
namespace ReadyShipper.ViewModels.Reports
{
    public interface IRecentOrdersSupport
    {
        int? SourceLimit { get; }
        long? LastId { get; }
    }
}
