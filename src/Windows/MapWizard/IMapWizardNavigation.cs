/*
 * Navigating receives the map and a byte page number and returns a bool; Navigated takes no
 * arguments.
 */
using ReadyShipper.Model.MapWizard;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IMapWizardNavigation
    {
        bool Navigating(IMap map, byte page);
        void Navigated();
    }
}
