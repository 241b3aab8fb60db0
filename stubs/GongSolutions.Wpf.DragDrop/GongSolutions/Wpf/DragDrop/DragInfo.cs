// Stand-in for GongSolutions.Wpf.DragDrop: a drag as it starts, with what was picked up and where.
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public class DragInfo : IDragInfo
    {
        public DragInfo(object sourceItem, IEnumerable sourceCollection, UIElement visualSourceItem)
        {
            SourceItem = sourceItem;
            SourceCollection = sourceCollection;
            VisualSourceItem = visualSourceItem;
        }

        public object Data { get; set; }

        public DragDropEffects Effects { get; set; }

        public object SourceItem { get; }

        public IEnumerable SourceCollection { get; }

        public UIElement VisualSourceItem { get; }
    }
}
