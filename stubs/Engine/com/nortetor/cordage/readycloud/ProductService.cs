// Stand-in for the shipping engine (com.nortetor.*): product helpers: merging duplicates, deleting at the cloud order service.
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.readycloud
{
    public class ProductService
    {
        /// <summary>Keeps the first product of each part number; the keys of the others are the duplicates.</summary>
        public static MergeResult mergeDuplicates(java.util.List products)
        {
            var merged = new java.util.ArrayList();
            var duplicates = new java.util.ArrayList();
            var seen = new HashSet<string>();
            foreach (var product in products.toArray().Cast<Product>())
            {
                var partNumber = product.getPartNumber();
                var key = partNumber != null && partNumber.isSet() ? partNumber.toString() : null;
                if (key == null || seen.Add(key))
                {
                    merged.add(product);
                }
                else if (product.getPk().isSet())
                {
                    duplicates.add(product.getPk());
                }
            }
            return new MergeResult(merged, duplicates);
        }

        public static void delete(string endpoint, long organizationId, string token, DBLong pk)
        {
            throw CloudUnreachable.Error();
        }

        public class MergeResult
        {
            private readonly java.util.List _merged;
            private readonly java.util.List _duplicates;

            public MergeResult(java.util.List merged, java.util.List duplicates)
            {
                _merged = merged;
                _duplicates = duplicates;
            }

            /// <summary>The products left after merging.</summary>
            public java.util.List getMerged() => _merged;

            /// <summary>The keys (DBLong) of the products merged away.</summary>
            public java.util.List getDuplicates() => _duplicates;
        }
    }
}
