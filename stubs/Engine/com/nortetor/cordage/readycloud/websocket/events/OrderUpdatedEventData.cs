// Stand-in for the shipping engine (com.nortetor.*): what an "order updated" web socket event carries (the order's id).
namespace com.nortetor.cordage.readycloud.websocket.events
{
    public class OrderUpdatedEventData
    {
        private readonly long _id;

        public OrderUpdatedEventData(long id)
        {
            _id = id;
        }

        public long getId() => _id;
    }
}
