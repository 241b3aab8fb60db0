// Stand-in for the shipping engine (com.nortetor.*): an import criterion that keeps the orders whose ids lie in a range.
namespace com.nortetor.cordage.data.criteria
{
    public class OrderIdRangeCriteria
    {
        private readonly string startId;
        private readonly string endId;

        public OrderIdRangeCriteria(string startId, string endId)
        {
            this.startId = startId;
            this.endId = endId;
        }

        public string getStartId() => startId;

        public string getEndId() => endId;
    }
}
