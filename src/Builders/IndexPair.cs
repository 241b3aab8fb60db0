/*
 * Immutable pair of an index and an optional UI index.
 */
using System;

namespace ReadyShipper.Builders
{
    public class IndexPair(int index, int? uiIndex = null)
    {
        public int Index { get; } = index;
        public int? UiIndex { get; } = uiIndex;
    }
}
