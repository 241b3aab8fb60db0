/*
 * Tests product syncing. Merging an imported product into an existing one queues the existing
 * product for saving only when a field actually changed. The immediate save on exit drains
 * ProductSync's static queue and its set of queued SKUs.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using Xunit;
using CordageProduct = com.nortetor.cordage.readycloud.Product;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    public class ProductMergeTests
    {
        [Fact]
        public void MergeProducts_QueuesTheExistingProductOnlyWhenItTookNewValues()
        {
            var sync = Bare<RecordingSync>(("Scheduled", new List<Product>()));
            var controller = Bare<ProductController>();
            controller.ProductSync = sync;
            var existing = Wrap("MUG-1", null);
            var imported = Wrap("MUG-1", "Blue mug");

            // The first merge fills the empty description and queues the product. The second
            // brings nothing new and the third an empty product, so neither queues it again nor
            // clears the description.
            controller.MergeProducts(existing, imported);
            controller.MergeProducts(existing, imported);
            controller.MergeProducts(existing, Bare<Product>());

            Assert.Equal(new[] { existing }, sync.Scheduled);
            Assert.Equal("Blue mug", existing.Description);
        }

        // Job: on exit the queued products are saved; a save that fails frees the SKU, so later
        // edits of that product are queued and synced again.
        [Fact]
        public void SaveAllImmediately_EmptiesTheQueue_AndFreesEachSku()
        {
            var flags = BindingFlags.NonPublic | BindingFlags.Static;
            // Both queue fields are private statics reached by reflection. The set holds the SKUs
            // already queued, and both are filled here as one queued product.
            var queued = (HashSet<string>)typeof(ProductSync).GetField("_queueSet", flags).GetValue(null);
            var queue = (BlockingCollection<Product>)typeof(ProductSync).GetField("_queue", flags).GetValue(null);
            queue.Add(Wrap("MUG-9", null));
            queued.Add("MUG-9");

            Bare<ProductSync>().SaveAllImmediately(null, null);

            Assert.Empty(queue);
            Assert.DoesNotContain("MUG-9", queued);
        }

        private static Product Wrap(string sku, string description)
        {
            var product = new CordageProduct();
            product.setPartNumber(DBString.of(sku));
            if (description != null)
            {
                product.setDescription(DBString.of(description));
            }
            return Bare<Product>(("_source", product));
        }

        // Taken without its constructor, so no background save loop starts.
        private class RecordingSync : ProductSync
        {
            /// <summary>
            /// Bare fills this with an empty list; each ScheduleSave call is recorded here instead
            /// of saved.
            /// </summary>
            public List<Product> Scheduled;

            public override void ScheduleSave(Product product)
            {
                Scheduled.Add(product);
            }
        }
    }
}
