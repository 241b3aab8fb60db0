// Stand-in for the shipping engine (com.nortetor.*): the Visible shipping module; keeps its accounts. The stand-in reaches no carrier.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.visible
{
    public class VisibleShipModule : ShippingModule
    {
        public override object createTemporalAccount() => new VisibleAccount(this);

        /// <summary>The package types Visible offers; the stand-in has no list from Visible: none.</summary>
        public string[] getPackageTypes() => new string[0];
    }
}
