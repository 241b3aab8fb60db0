/*
 * Base wizard page for choosing a map type. Navigation only hands the map to its view model;
 * arrival and going back do nothing.
 */
using System.Windows.Controls;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.Windows.MapWizard;

public abstract class MapTypePage : Page, IMapWizardPage, IMapWizardNavigation, IMapWizardGoBackNavigation
{
    public MapTypePage(IMapTypeViewModel viewModel)
    {
        // One object serves as both the binding source and the ViewModel used in code.
        DataContext = ViewModel = viewModel;
    }

    public IMapTypeViewModel ViewModel { get; }

    public virtual bool Navigating(IMap map, byte page)
    {
        ViewModel.Map = map;

        return true;
    }

    public virtual void Navigated()
    {
        // nothing
    }

    public virtual void GoBackButtonClickedHandler()
    {
        // nothing
    }
}
