using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// Holds the Endicia sign-up form the window binds to.
    /// </summary>
    public class EndiciaSignUpFormViewModel : PropertyNotifier
    {
        public EndiciaSignUpFormModel EndiciaSignUpForm { get; } = new EndiciaSignUpFormModel();
    }
}
