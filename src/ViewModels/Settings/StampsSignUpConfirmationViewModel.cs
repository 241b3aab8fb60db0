using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// Holds what the Stamps.com sign-up confirmation shows; the caller fills the model in.
    /// </summary>
    public class StampsSignUpConfirmationViewModel : PropertyNotifier
    {
        public StampsSignUpConfirmationModel StampsSignUpConfirmationModel { get; } = new StampsSignUpConfirmationModel();
    }
}
