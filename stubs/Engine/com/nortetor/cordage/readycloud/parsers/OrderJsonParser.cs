// Stand-in for the shipping engine (com.nortetor.*): reads an order from the cloud order service's JSON.
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.readycloud.parsers
{
    public class OrderJsonParser
    {
        /// <summary>The stand-in does not know the service's order format: it reads nothing and gives an order with nothing set.</summary>
        public static Order parse(org.json.JSONObject json)
        {
            return new Order();
        }
    }
}
