// Stand-in for the shipping engine (com.nortetor.*): an EasyPost service of a carrier. The stand-in knows none, only UNKNOWN.
namespace com.nortetor.cordage.easypost
{
    public sealed class EasyPostShipType
    {
        public static readonly EasyPostShipType UNKNOWN = new EasyPostShipType(null);

        private readonly string carrierType;

        private EasyPostShipType(string carrierType)
        {
            this.carrierType = carrierType;
        }

        /// <summary>The service of that name at that carrier (any carrier for null); UNKNOWN when there is none.</summary>
        public static EasyPostShipType byNameAndCarrierType(string name, string carrierType) => UNKNOWN;

        /// <summary>The carrier that offers the service.</summary>
        public string getCarrierType() => carrierType;
    }
}
