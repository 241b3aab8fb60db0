using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Products
{
    /// <summary>
    /// Row of the product table wrapping one Product. Display attributes give the column titles.
    /// A change made to the wrapped product (in the inspector) queues the product for saving to
    /// ReadyCloud.
    /// </summary>
    public class ProductViewModel : PropertyNotifier<Product>
    {
        [Display(Name = "SKU", GroupName = "General")]
        public string PartNumber => _source?.PartNumber;

        [Display(Name = "Description", GroupName = "General")]
        public string Description => _source?.Description;

        [Display(Name = "Quantity", GroupName = "General")]
        public int? Quantity => _source?.Quantity;

        [Display(Name = "Link", GroupName = "General")]
        public string Link => _source?.Link;

        [Display(Name = "Pick Location", GroupName = "General")]
        public string PickLocation => _source?.PickLocation;

        [Display(Name = "Unit Weight", GroupName = "General")]
        public string UnitWeight => _source?.UnitWeight?.ToString();

        [Display(Name = "Unit Price", GroupName = "General")]
        public string UnitPrice => _source?.Price?.ToString();

        [Display(Name = "Country of Origin", GroupName = "General")]
        public string OriginCountryCode => _source?.OriginCountryCode;

        [Display(Name = "Commodity Code", GroupName = "General")]
        public string CommodityCode => _source?.CommodityCode;

        [Display(Name = "Created At", GroupName = "General")]
        public string CreatedAt => _source?.CreatedAt?.UnixTimeToString();

        [Browsable(false)]
        public com.nortetor.cordage.readycloud.Product CordageProduct => _source?.CordageProduct;

        public ProductViewModel(Product product) : base(product)
        {
            PropertyChanged += ProductViewModel_PropertyChanged;
        }

        private void ProductViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A named change comes from the wrapped product; a source swap raises a null name and
            // saves nothing.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(IsDirty))
                return;

            if (CordageProduct?.isDirty() == true)
                ProductSync.Instance.ScheduleSave(_source);
        }
    }
}
