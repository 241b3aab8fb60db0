using ReadyShipper.Utils.Collections;

namespace ReadyShipper.ViewModels.Products
{
    public partial class ProductFolderViewModel
    {
        /// <summary>
        /// Starts empty; the product controller and the product import add the products.
        /// </summary>
        public ProductFolderViewModel()
        {
            Products = new BulkObservableCollection<ProductViewModel>();
            Products.CollectionChanged += Products__CollectionChanged;
        }
    }
}
