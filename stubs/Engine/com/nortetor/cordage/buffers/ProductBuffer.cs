// Stand-in for the shipping engine (com.nortetor.*): the catalog products the program has received, by SKU, for the engine to look up.
using System.Collections.Concurrent;
using com.nortetor.cordage.readycloud;

namespace com.nortetor.cordage.buffers
{
    public class ProductBuffer
    {
        private readonly ConcurrentDictionary<string, Product> _products = new ConcurrentDictionary<string, Product>();

        public void put(string sku, Product product) => _products[sku] = product;
        public void clear() => _products.Clear();

        /// <summary>A list of the products, taken now.</summary>
        public java.util.ArrayList getProductsCopy() => new java.util.ArrayList(_products.Values);
    }
}
