using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// The EasyPost account being added. Its engine account is made when the window opens, so
    /// verification can save into it; DeleteAccount takes it away again.
    /// </summary>
    public class EasyPostNewAccountViewModel : PropertyNotifier
    {
        public EasyPostShipperAccount EasyPostAccount { get; } = EasyPostShipperAccount.CreateEmptyAccount();

        public void DeleteAccount()
        {
            EasyPostAccount.Remove();
        }
    }
}
