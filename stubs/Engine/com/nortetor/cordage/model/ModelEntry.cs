// Stand-in for the shipping engine (com.nortetor.*): base of the engine's model objects (orders, boxes, items).
namespace com.nortetor.cordage.model
{
    public class ModelEntry
    {
        public ModelEntry()
        {
        }
    }
}
