using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// Holds what the Endicia sign-up confirmation shows; the caller fills the model in.
    /// </summary>
    public class EndiciaSignUpConfirmationViewModel : PropertyNotifier
    {
        public EndiciaSignUpConfirmationModel EndiciaSignUpConfirmationModel { get; } = new EndiciaSignUpConfirmationModel();
    }
}
