// Stand-in for GongSolutions.Wpf.DragDrop: what is known about a drag while it is over a drop target.
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropInfo
    {
        object Data { get; }

        IDragInfo DragInfo { get; }

        /// <summary>The effect the drop target accepts; set by the drop handler's DragOver.</summary>
        DragDropEffects Effects { get; set; }

        int InsertIndex { get; }

        object TargetItem { get; }

        IEnumerable TargetCollection { get; }

        UIElement VisualTarget { get; }

        UIElement VisualTargetItem { get; }
    }
}
