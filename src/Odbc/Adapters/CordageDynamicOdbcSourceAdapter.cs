/*
 * Wraps a dynamic ODBC source in the read-only adapter, adding nothing.
 */
namespace ReadyShipper.Odbc.Adapters
{
    public class CordageDynamicOdbcSourceAdapter : CordageReadOnlyOdbcSourceAdapter
    {
        public CordageDynamicOdbcSourceAdapter(IDynamicOdbcSource odbcSource) : base(odbcSource)
        {
        }
    }
}
