/*
 * Base wizard page for field mapping. On navigation it hands the map and page number to its view
 * model, and it saves the mapping when the user goes back or continues.
 */
using System.ComponentModel;
using System.Windows.Controls;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.Windows.MapWizard;

public abstract class FieldsMappingPage : Page, IMapWizardPage, IMapWizardNavigation, IMapWizardGoBackNavigation
{
    public FieldsMappingPage(IFieldsMappingViewModel viewModel)
    {
        // One object serves as both the binding source and the ViewModel used in code.
        DataContext = ViewModel = viewModel;
    }

    public IFieldsMappingViewModel ViewModel { get; }

    public virtual bool Navigating(IMap map, byte page)
    {
        ViewModel.Map = map;
        // Activate runs after Map is set, so the view model already has the map when it receives
        // the page number.
        ViewModel.Activate(page);

        return true;
    }

    public virtual void Navigated()
    {
        // nothing
    }

    public virtual void GoBackButtonClickedHandler()
    {
        ViewModel.SaveMapping();
    }

    protected void ContinueButtonClickedHandler(object sender, CancelEventArgs args)
    {
        ViewModel.SaveMapping();
    }
}
