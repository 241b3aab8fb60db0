// Stand-in for the shipping engine (com.nortetor.*): the FedEx shipping module; keeps its accounts. The stand-in reaches no carrier.
using System.IO;
using com.nortetor.cordage.@base;
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.fedex
{
    public class FedExShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new FedExAccount();

        public override string getDebugName() => "FedEx";

        /// <summary>The FedEx package types an account may default to.</summary>
        public string[] getPackageTypes() => new[]
        {
            "YOUR_PACKAGING", "FEDEX_ENVELOPE", "FEDEX_PAK", "FEDEX_BOX", "FEDEX_SMALL_BOX", "FEDEX_MEDIUM_BOX",
            "FEDEX_LARGE_BOX", "FEDEX_EXTRA_LARGE_BOX", "FEDEX_TUBE", "FEDEX_10KG_BOX", "FEDEX_25KG_BOX"
        };

        /// <summary>The folder the ground close (end of day) reports are kept in, under the user data folder.</summary>
        public string getReportsFolder() =>
            Path.Combine(ApplicationProvider.getInstance().getApplication().getUserDataFolderPath() ?? "", "FedEx", "Reports");
    }
}
