// Stand-in for the shipping engine (com.nortetor.*): the program's set of shipping modules, one per carrier.
using com.nortetor.cordage.amazon;
using com.nortetor.cordage.asendia;
using com.nortetor.cordage.dhl.de;
using com.nortetor.cordage.easypost;
using com.nortetor.cordage.endicia;
using com.nortetor.cordage.fedex;
using com.nortetor.cordage.insurance.insureshield;
using com.nortetor.cordage.legacyupsonline;
using com.nortetor.cordage.pitneybowes.shippingmodule;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.stamps;
using com.nortetor.cordage.usps;
using com.nortetor.cordage.visible;

namespace com.nortetor.cordage.shipping
{
    /// <summary>
    /// Each constructed service becomes Current, replacing any earlier one, and CoreShipHandler
    /// looks modules up through it. ModuleFor maps a ship-via name to one of the module fields,
    /// several names to one ("FedEx SmartPost" gives the FedEx module), "USPS" to the shared USPS
    /// instance, and any other name to EasyPost when ShipClass.isEasyPost accepts it, else null.
    /// The InsureShield module is not among getShippingModules' eleven.
    /// </summary>
    public class CoreShipService
    {
        private readonly AmazonShipModule _amazon = new AmazonShipModule();
        private readonly AsendiaShipModule _asendia = new AsendiaShipModule();
        private readonly DhlDeShipModule _dhlDe = new DhlDeShipModule();
        private readonly EasyPostShipModule _easyPost = new EasyPostShipModule();
        private readonly EndiciaShipModule _endicia = new EndiciaShipModule();
        private readonly FedExShipModule _fedEx = new FedExShipModule();
        private readonly PitneyBowesShipModule _pitneyBowes = new PitneyBowesShipModule();
        private readonly StampsShipModule _stamps = new StampsShipModule();
        private readonly UPSShipModule _ups = new UPSShipModule();
        private readonly VisibleShipModule _visible = new VisibleShipModule();
        private readonly InsureShieldModule _insureShield = new InsureShieldModule();

        /// <summary>The last service made; CoreShipHandler finds the modules through it.</summary>
        internal static CoreShipService Current { get; private set; }

        public CoreShipService()
        {
            Current = this;
        }

        /// <summary>Every shipping module of the program, USPS's included.</summary>
        public ShippingModule[] getShippingModules() => new ShippingModule[]
        {
            _amazon, _asendia, _dhlDe, _easyPost, _endicia, _fedEx, _pitneyBowes, _stamps, _ups, USPSShipModule.getInstance(), _visible
        };

        public InsureShieldModule getInsureShieldModule() => _insureShield;

        public AmazonShipModule getAmazonShipModule() => _amazon;

        public EasyPostShipModule getEasyPostShipModule() => _easyPost;

        public EndiciaShipModule getEndiciaModule() => _endicia;

        public FedExShipModule getFedExShipModule() => _fedEx;

        public StampsShipModule getStampsShipModule() => _stamps;

        public ShippingModule getUpsOnlineShipModule() => _ups;

        /// <summary>The module that ships under a ship via name (as the ship-via lists spell it); null for an unknown name.</summary>
        internal ShippingModule ModuleFor(string shipVia)
        {
            switch (shipVia)
            {
                case "Amazon":
                    return _amazon;
                case "Asendia":
                    return _asendia;
                case "Deutsche Post DHL":
                    return _dhlDe;
                case "Endicia":
                    return _endicia;
                case "FedEx":
                case "FedEx SmartPost":
                    return _fedEx;
                case "Pitney Bowes":
                    return _pitneyBowes;
                case "Stamps.com":
                    return _stamps;
                case "UPS":
                case "UPS OnLine":
                case "Mail Innovations":
                    return _ups;
                case "USPS":
                    return USPSShipModule.getInstance();
                case "Visible":
                    return _visible;
                default:
                    return ShipClass.isEasyPost(shipVia) ? _easyPost : null;
            }
        }
    }
}
