/*
 * Wraps the library's default drag and drop handlers and forwards most calls to them, adding
 * visual feedback on top. While an item is dragged over a target, the hovered element is dimmed to
 * half opacity with a 2-unit margin, and the dragged source element is hidden. When the operation
 * finishes, both effects are undone, the default handler is told, and the public
 * DragDropOperationFinished event is raised so the owner can react. Only one target element is
 * highlighted at a time.
 */
using System;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using ReadyShipper.Model;

namespace ReadyShipper.ViewModels.Inspector
{
    public class InspectorDragAndDropHandler : IDragSource, IDropTarget
    {
        private readonly DefaultDropHandler _defaultDropHandler;
        private readonly DefaultDragHandler _defaultDragHandler;
        /// <summary>
        /// The one element currently dimmed as the drop target, or null when none is; used so the
        /// previous target can be restored before a new one is dimmed.
        /// </summary>
        private FrameworkElement _lastTargetItem;

        public event EventHandler DragDropOperationFinished;

        public InspectorDragAndDropHandler()
        {
            _defaultDropHandler = new DefaultDropHandler();
            _defaultDragHandler = new DefaultDragHandler();
        }

        bool IDragSource.CanStartDrag(IDragInfo dragInfo) => _defaultDragHandler.CanStartDrag(dragInfo);

        void IDragSource.DragCancelled() => _defaultDragHandler.DragCancelled();

        void IDragSource.DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo)
        {
            // Visuals are restored before the default handler runs and before listeners are
            // notified, so handlers of the public event see items at full opacity and normal
            // margin.
            ClearTargetItemHighlight();
            ClearSourceItemHighlight(dragInfo?.VisualSourceItem);
            _defaultDragHandler.DragDropOperationFinished(operationResult, dragInfo);
            DragDropOperationFinished?.Invoke(this, EventArgs.Empty);
        }

        void IDragSource.Dropped(IDropInfo dropInfo) => _defaultDragHandler.Dropped(dropInfo);

        void IDragSource.StartDrag(IDragInfo dragInfo) => _defaultDragHandler.StartDrag(dragInfo);

        bool IDragSource.TryCatchOccurredException(System.Exception exception) => _defaultDragHandler.TryCatchOccurredException(exception);



        void IDropTarget.DragEnter(IDropInfo dropInfo) => _defaultDropHandler.DragEnter(dropInfo);

        void IDropTarget.DragLeave(IDropInfo dropInfo) => _defaultDropHandler.DragLeave(dropInfo);

        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            // A drop position at index 0 returns before the default handler and the highlighting,
            // so neither is set up for that position.
            if (dropInfo?.InsertIndex == 0)
                return;
            _defaultDropHandler.DragOver(dropInfo);

            SetTargetItemHighlight(dropInfo?.VisualTargetItem as FrameworkElement);
            SetSourceItemHighlight(dropInfo?.DragInfo?.VisualSourceItem);
        }

        void IDropTarget.Drop(IDropInfo dropInfo) => _defaultDropHandler.Drop(dropInfo);



        private void SetTargetItemHighlight(FrameworkElement targetItem)
        {
            // Hovering the same element again is a no-op, so repeated DragOver calls don't clear
            // and reapply the same highlight.
            if (targetItem == null || _lastTargetItem == targetItem)
                return;

            // The previously dimmed element is restored first, keeping at most one highlighted
            // target.
            ClearTargetItemHighlight();
            _lastTargetItem = targetItem;
            _lastTargetItem.Opacity = 0.5d;
            _lastTargetItem.Margin = new Thickness(2);
        }

        private void ClearTargetItemHighlight()
        {
            if (_lastTargetItem == null)
                return;

            _lastTargetItem.Opacity = 1;
            _lastTargetItem.Margin = new Thickness(0);
            _lastTargetItem = null;
        }

        private static void SetSourceItemHighlight(UIElement sourceItem)
        {
            if (sourceItem == null)
                return;

            // The source is only made invisible, not removed; ClearSourceItemHighlight restores it
            // when the operation finishes.
            sourceItem.Opacity = 0;
        }

        private static void ClearSourceItemHighlight(UIElement sourceItem)
        {
            if (sourceItem == null)
                return;

            sourceItem.Opacity = 1;
        }
    }
}
