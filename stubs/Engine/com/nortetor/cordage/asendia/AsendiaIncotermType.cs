// Stand-in for the shipping engine (com.nortetor.*): an incoterm (who pays duties) an Asendia service allows.
namespace com.nortetor.cordage.asendia
{
    public sealed class AsendiaIncotermType
    {
        private readonly string typeName;

        private AsendiaIncotermType(string typeName)
        {
            this.typeName = typeName;
        }

        /// <summary>The incoterms the service allows; none for a service the stand-in does not know.</summary>
        public static java.util.List getIncotermByShipType(AsendiaShipType shipType) => new java.util.ArrayList();

        public string getTypeName() => typeName;
    }
}
