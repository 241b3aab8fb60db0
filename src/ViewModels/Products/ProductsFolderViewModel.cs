/*
 * Names a folder of product view models and keeps them in a bulk observable collection. Two
 * subclasses fix the folder name, one for all products and one for the last import. Clearing
 * detaches every product from its source before emptying the list, and a handler for Remove
 * changes detaches removed items the same way.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;

namespace ReadyShipper.ViewModels.Products
{
    public class RecentProductFolderViewModel : ProductFolderViewModel
    {
        public RecentProductFolderViewModel() : base("Last Import") {}
    }

    public partial class ProductFolderViewModel
    {
        public string Name { get; protected set; }
        public BulkObservableCollection<ProductViewModel> Products { get; }

        private void Products__CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Remove actions are handled, so replace or reset changes detach nothing here.
            if(e.Action != NotifyCollectionChangedAction.Remove) return;
            foreach (var item in e.OldItems ?? new List<ProductViewModel>())
                ((ProductViewModel) item).ChangeSource(null);
        }

        public Dictionary<string, Product> SkuToProductDictionary()
        {
            // Skips null entries, null wrapped products and empty part numbers. When several
            // products share a part number, the first in collection order wins: two items with
            // part number A keep the earlier one, so duplicates never make ToDictionary throw.
            return Products.Where(item => item != null && item.WrappedValue != null && !string.IsNullOrEmpty(item.PartNumber))
                .Select(p => p.WrappedValue)
                .GroupBy(p => p.PartNumber).ToDictionary(gr => gr.Key, gr=> gr.First());
        }

        public ProductFolderViewModel(string name) : this()
        {
            Name = name;
        }
		
        public void Clear()
        {
            foreach (var product in Products)
            {
                product.ChangeSource(null);
            }
            Products.Clear();
        }
        
        public void Add(ProductViewModel pvm)
        {
            Products.Add(pvm);
        }
    }

    public class AllProductFolderViewModel : ProductFolderViewModel
    {
        public AllProductFolderViewModel() : base("All") {}
    }
}
