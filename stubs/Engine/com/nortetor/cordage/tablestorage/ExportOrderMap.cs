// Stand-in for the shipping engine (com.nortetor.*): an export map (which order fields go to which file or table columns).
using com.nortetor.cordage.mapwizard;

namespace com.nortetor.cordage.tablestorage
{
    public class ExportOrderMap : RSMap
    {
        public ExportOrderMap() : base(MapType.CSV)
        {
        }
    }
}
