// Stand-in for Apache Commons Lang (org.apache.commons.lang3.tuple): a pair whose two values never change.
namespace org.apache.commons.lang3.tuple
{
    public sealed class ImmutablePair : Pair
    {
        private readonly object _left;
        private readonly object _right;

        public ImmutablePair(object left, object right)
        {
            _left = left;
            _right = right;
        }

        public override object getLeft()
        {
            return _left;
        }

        public override object getRight()
        {
            return _right;
        }
    }
}
