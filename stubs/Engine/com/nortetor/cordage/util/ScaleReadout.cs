// Stand-in for the shipping engine (com.nortetor.*): one weight read from a USB scale.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.util
{
    public class ScaleReadout
    {
        private readonly DBWeight _weight;

        public ScaleReadout(DBWeight weight)
        {
            _weight = weight;
        }

        public DBWeight getWeight() => _weight;
    }
}
