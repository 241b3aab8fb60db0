// Stand-in for the shipping engine (com.nortetor.*): the engine's order service (the program imports it as OrdersService).
namespace com.nortetor.orders
{
    public static class OrderService
    {
    }
}
