using System.Collections.Concurrent;
using CordageProduct = com.nortetor.cordage.readycloud.Product;

namespace ReadyShipper.Model.Buffers
{
    /// <summary>
    /// The catalog products received from the online service, one wrapper per SKU, shared with
    /// the engine through CordageBuffer.
    /// </summary>
    public class ProductBuffer
    {
        private readonly ConcurrentDictionary<string, Product> _products = new ConcurrentDictionary<string, Product>();

        public static ProductBuffer Instance { get; } = new ProductBuffer();

        public com.nortetor.cordage.buffers.ProductBuffer CordageBuffer { get; } = new com.nortetor.cordage.buffers.ProductBuffer();

        private ProductBuffer()
        {
        }

        /// <summary>
        /// Puts a received product in under its SKU. A product already buffered takes it as its
        /// new source, so its view models see the new values; returns the buffered wrapper.
        /// </summary>
        public Product Rebuffer(CordageProduct cordageProduct)
        {
            var sku = cordageProduct.getPartNumber().toString(string.Empty);
            var product = _products.GetOrAdd(sku, key => new Product(cordageProduct));
            product.ChangeSource(cordageProduct);
            CordageBuffer.put(sku, cordageProduct);
            return product;
        }

        /// <summary>
        /// True when this very product was received from the service; a product made locally
        /// with the same SKU is not buffered.
        /// </summary>
        public bool IsBuffered(Product product)
        {
            return product?.PartNumber != null && _products.TryGetValue(product.PartNumber, out var buffered) && buffered == product;
        }

        public Product GetBySku(string sku)
        {
            return sku != null && _products.TryGetValue(sku, out var product) ? product : null;
        }

        public void Clear()
        {
            _products.Clear();
            CordageBuffer.clear();
        }
    }
}
