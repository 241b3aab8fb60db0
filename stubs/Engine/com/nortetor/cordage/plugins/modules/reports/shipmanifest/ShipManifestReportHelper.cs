// Stand-in for the shipping engine (com.nortetor.*): writes the ship manifest report's orders to a CSV file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.plugins.modules.reports.shipmanifest
{
    public class ShipManifestReportHelper
    {
        /// <summary>One line per order: number, ship time (Unix seconds), carrier, ship type, recipient.</summary>
        public static void exportAsCsv(string file, java.util.List orders)
        {
            var csv = new StringBuilder();
            csv.AppendLine(Line(new[] { "Order", "Shipped", "Ship Via", "Ship Type", "Recipient" }));
            foreach (Order order in orders)
            {
                csv.AppendLine(Line(new[]
                {
                    order.getDisplayName(),
                    Text(order.getShipTime()),
                    Text(order.getShipVia()),
                    Text(order.getShipType()),
                    Text(order.getShippingAddress().getName()),
                }));
            }
            File.WriteAllText(file, csv.ToString());
        }

        private static string Text(DBType value) => value != null && value.isSet() ? value.toString() : "";

        private static string Line(IEnumerable<string> fields)
        {
            return string.Join(",", fields.Select(field => "\"" + (field ?? "").Replace("\"", "\"\"") + "\""));
        }
    }
}
