/*
 * Map options page over an IMap: SaveMap returns a bool, and IsMapNameOfBuiltIn tells whether the
 * map's name is that of a built-in map.
 */
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;
using System.ComponentModel;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IMapOptionsViewModel : INavigationViewModel, INotifyPropertyChanged
    {
        IMap Map { get; set; }
        bool SaveMap();

        bool IsMapNameOfBuiltIn { get; }
    }
}
