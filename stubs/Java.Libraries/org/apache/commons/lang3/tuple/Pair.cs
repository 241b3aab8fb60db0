// Stand-in for Apache Commons Lang (org.apache.commons.lang3.tuple): a pair of two values.
namespace org.apache.commons.lang3.tuple
{
    public abstract class Pair
    {
        public abstract object getLeft();

        public abstract object getRight();

        public override string ToString()
        {
            return "(" + getLeft() + "," + getRight() + ")";
        }
    }
}
