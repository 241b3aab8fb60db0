// Stand-in for the shipping engine (com.nortetor.*): a hazardous-materials class a carrier accepts through EasyPost.
namespace com.nortetor.cordage.easypost
{
    public sealed class HazmatType
    {
        private readonly string displayName;

        private HazmatType(string displayName)
        {
            this.displayName = displayName;
        }

        /// <summary>The classes the carrier accepts; none for a carrier the stand-in does not know.</summary>
        public static java.util.List getHazmatTypes(string carrierType) => new java.util.ArrayList();

        public string getDisplayName() => displayName;
    }
}
