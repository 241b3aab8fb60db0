/*
 * Sorts order view models by descending getTrueIdLong value, and treats a missing CordageOrder as
 * zero.
 */
using System.Collections.Generic;
using ReadyShipper.ViewModels;

namespace ReadyShipper.Utils.Comparers
{
    public class DescOrderComparer<T> : IComparer<T> where T : OrderViewModel
    {
        public int Compare(T x, T y)
        {
            return Comparer<long>.Default.Compare(y.CordageOrder?.getTrueIdLong() ?? 0, x.CordageOrder?.getTrueIdLong() ?? 0);
        }
    }
}
