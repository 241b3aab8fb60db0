// Stand-in for the shipping engine (com.nortetor.*): importer of orders from the engine's own XML order format.
using com.nortetor.cordage.data;

namespace com.nortetor.cordage.xml.pps
{
    public static class NorteTorXmlService
    {
        /// <summary>The stand-in has no reader for this format: the importer reads no orders.</summary>
        public static OrderFileImporter createXmlImporter() => new OrderFileImporter();
    }
}
