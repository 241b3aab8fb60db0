// Stand-in for the shipping engine (com.nortetor.*): an Asendia service. The stand-in knows none of the carrier's services.
namespace com.nortetor.cordage.asendia
{
    public sealed class AsendiaShipType
    {
        private AsendiaShipType()
        {
        }

        /// <summary>The Asendia service of that name; null when it is not one.</summary>
        public static AsendiaShipType fromString(string name) => null;
    }
}
