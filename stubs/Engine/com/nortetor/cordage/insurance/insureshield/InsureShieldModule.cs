// Stand-in for the shipping engine (com.nortetor.*): the InsureShield (UPS shipping insurance) module of the engine.
namespace com.nortetor.cordage.insurance.insureshield
{
    public class InsureShieldModule
    {
        /// <summary>The provider that files and checks claims; null while none is set up, which the stand-in never has.</summary>
        public InsureShieldInsuranceProvider getInsureShieldInsuranceProvider() => null;
    }
}
