/*
 * Base wizard page for the processing step. It has no go-back handler, and on navigation it clears
 * the view model before giving it the map.
 */
using System.Windows.Controls;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.Windows.MapWizard;

public abstract class ProcessPage : Page, IMapWizardPage, IMapWizardNavigation
{
    public ProcessPage(IProcessViewModel viewModel)
    {
        DataContext = ViewModel = viewModel;
    }

    public IProcessViewModel ViewModel { get; }

    public virtual bool Navigating(IMap map, byte page)
    {
        // Clear runs before Map is assigned, so the reset happens before the view model receives
        // the new map.
        ViewModel.Clear();
        ViewModel.Map = map;

        return true;
    }

    public virtual void Navigated()
    {
        // nothing
    }
}
