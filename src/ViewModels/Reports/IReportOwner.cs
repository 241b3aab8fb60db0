/*
 * Supplies what a report needs from its host: a PrintWorker, the folder collection, whether
 * anything is selected, the selection's folder name and the date range's display name, and it
 * raises property change notifications.
 */
using ReadyShipper.Model.Folders;
using ReadyShipper.Printing;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ReadyShipper.ViewModels.Reports
{
    public interface IReportOwner : INotifyPropertyChanged
    {
        PrintWorker PrintWorker { get; }
        ObservableCollection<CompactOrderFolder> Folders { get; }

        bool HasAnySelection { get; }
        string SelectionFolderName { get; }
        string DateRangeDisplayName { get; }
    }
}
