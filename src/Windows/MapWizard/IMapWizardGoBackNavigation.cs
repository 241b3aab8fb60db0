/*
 * Lets a wizard page respond when the go-back button is clicked.
 */
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IMapWizardGoBackNavigation
    {
        void GoBackButtonClickedHandler();
    }
}
