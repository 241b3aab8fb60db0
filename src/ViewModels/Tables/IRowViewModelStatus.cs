/*
 * Lets a table row view model get and set its RowViewModelStatus.
 */
using ReadyShipper.Enumerators;

namespace ReadyShipper.ViewModels.Tables
{
    public interface IRowViewModelStatus
    {
        RowViewModelStatus ContentStatus { get; set; }
    }
}
