// Stand-in for the shipping engine (com.nortetor.*): a shipping module's UI helper (order issues).
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.plugins
{
    public class ShippingModuleUIProvider
    {
        public virtual java.util.List getIssues(Order order)
        {
            return new java.util.ArrayList();
        }
    }
}
