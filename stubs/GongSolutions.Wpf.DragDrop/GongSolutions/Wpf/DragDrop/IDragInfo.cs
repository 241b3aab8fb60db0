// Stand-in for GongSolutions.Wpf.DragDrop: what is known about a drag when it starts.
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragInfo
    {
        /// <summary>The data carried by the drag; set by the drag handler's StartDrag.</summary>
        object Data { get; set; }

        /// <summary>The effects the drag source allows; set by the drag handler's StartDrag.</summary>
        DragDropEffects Effects { get; set; }

        object SourceItem { get; }

        IEnumerable SourceCollection { get; }

        UIElement VisualSourceItem { get; }
    }
}
