// Stand-in for the shipping engine (com.nortetor.*): writes a pick report (the items to pick for orders, summed per item) as CSV.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.config
{
    public static class PickReportHelper
    {
        public static void exportAsCsv(string file, java.util.List orders, PickReportSortType sortType, bool reverse)
        {
            var rows = new List<Row>();
            foreach (Order order in orders)
            {
                foreach (OrderItem item in order.getItemsBag())
                {
                    var itemId = item.getItemId()?.toString() ?? "";
                    var sku = item.getPartNumber()?.toString() ?? "";
                    var row = rows.FirstOrDefault(r => r.ItemId == itemId && r.Sku == sku);
                    if (row == null)
                    {
                        row = new Row { ItemId = itemId, Sku = sku, Description = item.getDescription()?.toString() ?? "" };
                        rows.Add(row);
                    }
                    row.Quantity += item.getQuantity()?.intValue() ?? 0;
                }
            }

            IEnumerable<Row> sorted = rows;
            if (sortType == PickReportSortType.ITEM_ID) sorted = rows.OrderBy(r => r.ItemId, System.StringComparer.OrdinalIgnoreCase);
            else if (sortType == PickReportSortType.SKU) sorted = rows.OrderBy(r => r.Sku, System.StringComparer.OrdinalIgnoreCase);
            else if (sortType == PickReportSortType.DESCRIPTION) sorted = rows.OrderBy(r => r.Description, System.StringComparer.OrdinalIgnoreCase);
            else if (sortType == PickReportSortType.QUANTITY) sorted = rows.OrderBy(r => r.Quantity);
            // Items carry no bin location here, so LOCATION and NONE keep the order the items came in.
            if (reverse)
            {
                sorted = sorted.Reverse();
            }

            var csv = new StringBuilder("Item ID,SKU,Description,Quantity\r\n");
            foreach (var row in sorted)
            {
                csv.Append(quote(row.ItemId)).Append(',').Append(quote(row.Sku)).Append(',')
                   .Append(quote(row.Description)).Append(',').Append(row.Quantity).Append("\r\n");
            }
            File.WriteAllText(file, csv.ToString(), Encoding.UTF8);
        }

        private static string quote(string value) =>
            value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";

        private sealed class Row
        {
            public string ItemId;
            public string Sku;
            public string Description;
            public int Quantity;
        }
    }
}
