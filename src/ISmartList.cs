/*
 * Non-generic list with batch operations: adding, unique adding, removing and replacing ranges,
 * and RemoveAll with atOnce defaulting true.
 */
using System.Collections;
using System.Collections.Generic;

namespace ReadyShipper
{
    public interface ISmartList : IList
    {
        void AddRange(IList list);
        void AddUniqueRange(IList list);
        void RemoveRange(IList list);
        void ReplaceRange(IList oldItems, IList newItems);
        void ReplaceUniqueRange(IList oldItems, IList newItems);
        void RemoveAll(bool atOnce = true);
    }
}
