// Stand-in for GongSolutions.Wpf.DragDrop: the default drop target handler, which moves the dragged
// item from its source list into the target list at the insert position.
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragEnter(IDropInfo dropInfo)
        {
        }

        public virtual void DragOver(IDropInfo dropInfo)
        {
            if (CanAcceptData(dropInfo))
                dropInfo.Effects = DragDropEffects.Move;
        }

        public virtual void DragLeave(IDropInfo dropInfo)
        {
        }

        public virtual void Drop(IDropInfo dropInfo)
        {
            if (!CanAcceptData(dropInfo))
                return;

            var target = (IList) dropInfo.TargetCollection;
            var insertIndex = dropInfo.InsertIndex;

            if (dropInfo.DragInfo?.SourceCollection is IList source && !source.IsReadOnly && !source.IsFixedSize)
            {
                var sourceIndex = source.IndexOf(dropInfo.Data);
                if (sourceIndex >= 0)
                {
                    source.RemoveAt(sourceIndex);
                    // Within one list, the removal shifts the later positions down by one.
                    if (ReferenceEquals(source, target) && sourceIndex < insertIndex)
                        insertIndex--;
                }
            }

            target.Insert(insertIndex < 0 || insertIndex > target.Count ? target.Count : insertIndex, dropInfo.Data);
        }

        private static bool CanAcceptData(IDropInfo dropInfo)
        {
            return dropInfo?.Data != null
                   && dropInfo.TargetCollection is IList target && !target.IsReadOnly && !target.IsFixedSize;
        }
    }
}
