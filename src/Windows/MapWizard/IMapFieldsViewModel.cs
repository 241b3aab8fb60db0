/*
 * Wizard page view model holding a settable IMap, with navigation state and property change
 * notification.
 */
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;
using System.ComponentModel;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IMapFieldsViewModel : INavigationViewModel, INotifyPropertyChanged
    {
        IMap Map { get; set; }
    }
}
