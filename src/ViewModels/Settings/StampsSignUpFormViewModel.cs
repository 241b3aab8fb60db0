using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// Holds the Stamps.com sign-up form the window binds to.
    /// </summary>
    public class StampsSignUpFormViewModel : PropertyNotifier
    {
        public StampsSignUpFormModel StampsSignUpForm { get; } = new StampsSignUpFormModel();
    }
}
