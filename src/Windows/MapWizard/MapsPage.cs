using System.Windows.Controls;
using System.Windows.Input;
using ReadyShipper.Model.MapWizard;

namespace ReadyShipper.Windows.MapWizard;

/// <summary>
/// Base wizard page for the list of maps; each arrival reloads the maps and clears the selection.
/// Double-clicking a map that can be edited opens it in the wizard.
/// </summary>
public abstract class MapsPage : Page, IMapWizardPage, IMapWizardNavigation
{
    public MapsPage(IMapsViewModel viewModel)
    {
        DataContext = ViewModel = viewModel;
    }

    public IMapsViewModel ViewModel { get; }

    public virtual bool Navigating(IMap map, byte page)
    {
        ViewModel.Activate();
        Clear();

        return true;
    }

    public virtual void Navigated()
    {
        // nothing
    }

    protected abstract void Clear();

    protected abstract void NavigateToIntroductionPage();

    protected void MapDoubleClickHandler(object sender, MouseButtonEventArgs e)
    {
        var map = ViewModel.SelectedMap;
        if (map == null || map.IsBuiltin || !map.IsEditEnabled)
            return;

        NavigateToIntroductionPage();
    }
}
