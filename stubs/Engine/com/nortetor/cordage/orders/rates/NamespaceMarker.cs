// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.orders.rates, which the program imports but uses no type of.
namespace com.nortetor.cordage.orders.rates
{
    internal static class NamespaceMarker
    {
    }
}
