// Stand-in for the shipping engine (com.nortetor.*): how two orders are related (combined or split).
namespace com.nortetor.cordage.orders
{
    public sealed class OrderRelationType
    {
        public static readonly OrderRelationType COMBINE = new OrderRelationType("COMBINE");
        public static readonly OrderRelationType SPLIT = new OrderRelationType("SPLIT");

        private readonly string _name;

        private OrderRelationType(string name)
        {
            _name = name;
        }

        public bool equals(object other) => ReferenceEquals(this, other);
        public override string ToString() => _name;
    }
}
