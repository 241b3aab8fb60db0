// Stand-in for the shipping engine (com.nortetor.*): the Pitney Bowes shipping module; it reaches no carrier service.
using com.nortetor.cordage.pitneybowes.model;
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.pitneybowes.shippingmodule
{
    public class PitneyBowesShipModule : ShippingModule
    {
        private const string NoService = "The Pitney Bowes service cannot be reached: the stand-in connects to no carrier.";

        /// <summary>The carrier's sign-up page; the stand-in knows none and gives a reserved address that never resolves.</summary>
        public static string getSignUpLink(bool sandbox) => "https://signup.invalid/";

        public override object createTemporalAccount() => new PitneyBowesAccount(this);

        /// <summary>The package types come from the carrier: none are known.</summary>
        public string[] getPackageTypes() => new string[0];

        public MerchantInformation authorizeMerchant(PitneyBowesAccount account)
        {
            throw new PitneyBowesException(NoService);
        }

        public MerchantInformation getRegisteredMerchant(PitneyBowesAccount account)
        {
            throw new PitneyBowesException(NoService);
        }
    }
}
