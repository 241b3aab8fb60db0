// Stand-in for GongSolutions.Wpf.DragDrop: the handler of a drag source.
using System;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragSource
    {
        void StartDrag(IDragInfo dragInfo);

        bool CanStartDrag(IDragInfo dragInfo);

        void Dropped(IDropInfo dropInfo);

        void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo);

        void DragCancelled();

        /// <summary>True when the exception is handled; false lets it propagate.</summary>
        bool TryCatchOccurredException(Exception exception);
    }
}
