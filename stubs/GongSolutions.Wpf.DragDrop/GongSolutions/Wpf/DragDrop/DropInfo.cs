// Stand-in for GongSolutions.Wpf.DragDrop: a drag over a drop target, with the place it would land.
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public class DropInfo : IDropInfo
    {
        public DropInfo(IDragInfo dragInfo, object targetItem, IEnumerable targetCollection, int insertIndex,
            UIElement visualTarget, UIElement visualTargetItem)
        {
            DragInfo = dragInfo;
            Data = dragInfo?.Data;
            TargetItem = targetItem;
            TargetCollection = targetCollection;
            InsertIndex = insertIndex;
            VisualTarget = visualTarget;
            VisualTargetItem = visualTargetItem;
        }

        public object Data { get; }

        public IDragInfo DragInfo { get; }

        public DragDropEffects Effects { get; set; }

        public int InsertIndex { get; }

        public object TargetItem { get; }

        public IEnumerable TargetCollection { get; }

        public UIElement VisualTarget { get; }

        public UIElement VisualTargetItem { get; }
    }
}
