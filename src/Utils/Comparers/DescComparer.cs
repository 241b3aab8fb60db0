/*
 * Orders values descending by passing them to the default comparer in reverse order.
 */
using System.Collections.Generic;

namespace ReadyShipper.Utils.Comparers
{
    public class DescComparer<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            return Comparer<T>.Default.Compare(y, x);
        }
    }
}
