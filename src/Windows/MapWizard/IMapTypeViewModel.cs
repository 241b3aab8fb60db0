/*
 * Map type page view model holding a settable IMap, plus navigation state and change notification.
 */
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;
using System.ComponentModel;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IMapTypeViewModel : INavigationViewModel, INotifyPropertyChanged
    {
        IMap Map { get; set; }
    }
}
