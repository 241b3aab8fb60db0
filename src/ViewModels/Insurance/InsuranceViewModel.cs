using ReadyShipper.Cordage;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Insurance
{
    /// <summary>
    /// The Insurance page of the settings: whether InsureShield is set up, so that boxes can be
    /// insured and claims filed with it.
    /// </summary>
    public class InsuranceViewModel : PropertyNotifier
    {
        public bool IsInsureShieldAvailable =>
            CordageShippingModules.Instance.InsureShieldModule.getInsureShieldInsuranceProvider() != null;
    }
}
