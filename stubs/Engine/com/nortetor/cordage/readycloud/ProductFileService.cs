// Stand-in for the shipping engine (com.nortetor.*): the local product cache of each organization (kept in memory for the run).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.readycloud
{
    public class ProductFileService
    {
        private readonly Dictionary<string, List<Product>> _products = new Dictionary<string, List<Product>>();
        private long _lastUpdatedMillis;

        // The cache is kept in memory, so the folder it would be written to is not used.
        public ProductFileService(string path)
        {
        }

        private List<Product> productsOf(string organizationId)
        {
            lock (_products)
            {
                return _products.TryGetValue(organizationId ?? "", out var products) ? products.ToList() : new List<Product>();
            }
        }

        public void save(string organizationId, java.util.List products)
        {
            lock (_products)
            {
                _products[organizationId ?? ""] = products.toArray().Cast<Product>().ToList();
                _lastUpdatedMillis = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            }
        }

        public java.util.List load(string organizationId) => new java.util.ArrayList(productsOf(organizationId));
        public java.util.List getProducts(string organizationId) => new java.util.ArrayList(productsOf(organizationId));

        public void reset(string organizationId)
        {
            lock (_products)
            {
                _products.Remove(organizationId ?? "");
                _lastUpdatedMillis = 0;
            }
        }

        /// <summary>When the cache was last saved; the epoch when it never was.</summary>
        public org.joda.time.DateTime getLastUpdated() => new org.joda.time.DateTime(_lastUpdatedMillis);

        /// <summary>Writes the organization's products (part number, description, quantity) to a CSV file.</summary>
        public bool exportInCsv(string organizationId, string file)
        {
            var csv = new StringBuilder();
            csv.AppendLine("\"SKU\",\"Description\",\"Quantity\"");
            foreach (var product in productsOf(organizationId))
            {
                csv.AppendLine(string.Join(",", new DBType[] { product.getPartNumber(), product.getDescription(), product.getQuantity() }
                    .Select(value => "\"" + (value != null && value.isSet() ? value.toString() : "").Replace("\"", "\"\"") + "\"")));
            }
            File.WriteAllText(file, csv.ToString());
            return true;
        }
    }
}
