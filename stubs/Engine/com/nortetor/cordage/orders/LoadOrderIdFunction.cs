// Stand-in for the shipping engine (com.nortetor.*): callback an ODBC export uses to load an order by id.
namespace com.nortetor.cordage.orders
{
    public interface LoadOrderIdFunction
    {
        /// <summary>The order at this place (from 0) of the export; null when it cannot be loaded.</summary>
        Order apply(int id);
    }
}
