// Stand-in for the shipping engine (com.nortetor.*): callback an ODBC export uses to load an order by id.
namespace com.nortetor.cordage.orders
{
    public interface LoadOrderIdFunction
    {
    }
}
