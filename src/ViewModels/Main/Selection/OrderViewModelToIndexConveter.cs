/*
 * Maps between order view models and their positions in a given collection. Forward conversion
 * returns the index, or -1 when absent. Reverse conversion returns the item at an index, or null
 * when the index is out of range.
 */
using System.Collections.ObjectModel;
using ReadyShipper.Utils.UI.MultiSelectorBehaviors;

namespace ReadyShipper.ViewModels.Main.Selection
{
    public class OrderViewModelToIndexConveter : ListItemConverter
    {
        private ObservableCollection<OrderViewModel> Items { get; }

        public OrderViewModelToIndexConveter(ObservableCollection<OrderViewModel> items)
        {
            // A null collection becomes an empty one, so forward conversion then gives -1 and
            // reverse gives null.
            Items = items ?? new ObservableCollection<OrderViewModel>();
        }

        public override object Convert(object item, bool reverseDirection)
        {
            if (!reverseDirection)
                return Items.IndexOf((OrderViewModel)item);

            var index = (int)item;

            if (index < 0 || index >= Items.Count)
                return null;

            return Items[index];
        }
    }
}
