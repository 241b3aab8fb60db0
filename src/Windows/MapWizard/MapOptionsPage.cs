/*
 * Base wizard page for map options. Navigation gives the map to the view model, and Continue
 * validates the map name before saving.
 */
using System.ComponentModel;
using System.Windows.Controls;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.Windows.MapWizard;

public abstract class MapOptionsPage : Page, IMapWizardPage, IMapWizardNavigation, IMapWizardGoBackNavigation
{
    public MapOptionsPage(IMapOptionsViewModel viewModel)
    {
        DataContext = ViewModel = viewModel;
    }

    public IMapOptionsViewModel ViewModel { get; }

    public virtual bool Navigating(IMap map, byte page)
    {
        ViewModel.Map = map;

        return true;
    }

    public void GoBackButtonClickedHandler()
    {
        // nothing
    }

    public void Navigated()
    {
        // nothing
    }

    protected void CtrlNavigationOnContinueClickedHandler(object sender, CancelEventArgs e)
    {
        // Continue is cancelled, keeping the wizard on this page, when the map is null or its name
        // is empty or whitespace.
        if (string.IsNullOrWhiteSpace(ViewModel.Map?.Name))
        {
            UIDiagnostic.Error("Incorrect name.");
            e.Cancel = true;

            return;
        }

        // A name that matches a built-in map is rejected the same way.
        if (ViewModel.IsMapNameOfBuiltIn)
        {
            UIDiagnostic.Error(ViewModel.Map.Name + " is a built-in map. Enter another name.");
            e.Cancel = true;

            return;
        }

        // The page is only left when SaveMap returns true.
        e.Cancel = !ViewModel.SaveMap();
    }
}
