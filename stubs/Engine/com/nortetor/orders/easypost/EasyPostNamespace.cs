// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.orders.easypost, which the program imports.
namespace com.nortetor.orders.easypost
{
    internal static class EasyPostNamespace
    {
    }
}
