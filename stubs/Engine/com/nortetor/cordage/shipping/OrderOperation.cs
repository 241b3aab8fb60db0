// Stand-in for the shipping engine (com.nortetor.*): the program's ship and print operations, called back by the engine.
namespace com.nortetor.cordage.shipping
{
    public interface OrderOperation
    {
        void ship(long orderId);

        void print(long orderId);
    }
}
