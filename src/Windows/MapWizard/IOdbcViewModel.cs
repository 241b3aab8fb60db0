/*
 * ODBC wizard page view model over a settable IMap, with navigation state and a ResetSource
 * operation.
 */
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;
using System.ComponentModel;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IOdbcViewModel : INavigationViewModel, INotifyPropertyChanged
    {
        IMap Map { get; set; }

        void ResetSource();
    }
}
