using System.Windows.Controls;
using ReadyShipper.Model.MapWizard;

namespace ReadyShipper.Windows.MapWizard;

/// <summary>
/// Base wizard page for the introduction step; going back returns to the list of maps.
/// </summary>
public abstract class Introduction : Page, IMapWizardPage, IMapWizardNavigation, IMapWizardGoBackNavigation
{
    public abstract bool Navigating(IMap map, byte page);

    public virtual void Navigated()
    {
        // nothing
    }

    public virtual void GoBackButtonClickedHandler()
    {
        // nothing
    }
}
