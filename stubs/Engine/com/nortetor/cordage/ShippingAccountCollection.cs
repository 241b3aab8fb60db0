// Stand-in for the shipping engine (com.nortetor.*): the carrier accounts of all shipping modules.
namespace com.nortetor.cordage
{
    public class ShippingAccountCollection : System.Collections.Generic.List<Account>
    {
    }
}
