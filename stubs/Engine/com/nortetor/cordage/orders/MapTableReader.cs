// Stand-in for the shipping engine (com.nortetor.*): turns the rows of a table (CSV file, ODBC table) into orders, as an import map links columns to order fields.
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.data.criteria;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.plugins.ordermaps;
using com.nortetor.cordage.tablestorage;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.orders
{
    internal static class MapTableReader
    {
        /// <summary>
        /// Rows with the same order id one after another make one order; each row adds an item for every item level its
        /// columns fill. Orders the criteria (OrderIdCriterion, OrderIdRangeCriteria) leave out are dropped.
        /// </summary>
        internal static List<Order> read(TableSource source, OrderMap map, object criteria)
        {
            var unit = DBWeight.Unit.values().FirstOrDefault(u => u.name() == map.getWeightUnits()) ?? DBWeight.Unit.LB;
            var billingStatus = BillingStatus.values().FirstOrDefault(s => s.getDisplayName() == map.getDefaultBillingStatus() || s.getId() == map.getDefaultBillingStatus());
            var orderId = FieldLists.ORDER.First(d => d.toString() == "Order ID");
            var fields = FieldLists.ORDER.Concat(FieldLists.SHIP_TO).Concat(FieldLists.SHIP_FROM).Concat(FieldLists.BILL_TO).Concat(FieldLists.CUSTOM_FIELDS).ToArray();
            var orders = new List<Order>();
            Order order = null;
            for (var row = 0; row < source.getNumberOfRows(); row++)
            {
                string Value(string column) => column == null ? null : source.getValue(row, column);
                string Link(LinkDestination destination, int level) => destination.isRepeatable() ? map.getRepeatLink(destination, level) : map.getFieldLink(destination);

                var id = Value(map.getFieldLink(orderId))?.Trim();
                if (order == null || string.IsNullOrEmpty(id) || id != order.getId())
                {
                    order = new Order();
                    if (billingStatus != null) order.setBillingStatus(billingStatus);
                    foreach (var field in fields)
                    {
                        for (var level = 0; level < field.getRepeatsAllowed(); level++)
                        {
                            OrderFields.write(order, null, field, level, Value(Link(field, level)), unit, map.getOrderTimeFormat(), map.getAddressLastNameFirst());
                        }
                    }
                    if (map.getUseBillIfNoShip() && order.getShippingAddress().isEmpty())
                    {
                        for (var i = 0; i < FieldLists.SHIP_TO.Length; i++)
                        {
                            OrderFields.write(order, null, FieldLists.SHIP_TO[i], 0, OrderFields.read(order, FieldLists.BILL_TO[i], 0), unit, null, false);
                        }
                    }
                    orders.Add(order);
                }

                for (var level = 0; level < FieldLists.LINE_ITEMS.Max(d => d.getRepeatsAllowed()); level++)
                {
                    var values = FieldLists.LINE_ITEMS.Select(d => Value(Link(d, level))).ToArray();
                    if (values.All(string.IsNullOrWhiteSpace)) continue;
                    var item = (order.getBoxesBag().size() == 0 ? order.addBox() : order.getBox(0)).addBlankItem();
                    for (var i = 0; i < values.Length; i++)
                    {
                        OrderFields.write(order, item, FieldLists.LINE_ITEMS[i], level, values[i], unit, null, false);
                    }
                }
            }
            return orders.Where(o => matches(o.getId(), criteria)).ToList();
        }

        /// <summary>Ids that are both whole numbers compare as numbers, others as text.</summary>
        private static bool matches(string id, object criteria)
        {
            switch (criteria)
            {
                case OrderIdCriterion criterion:
                    return id == criterion.getOrderId()?.Trim();
                case OrderIdRangeCriteria range:
                    return compare(id, range.getStartId()) >= 0 && compare(id, range.getEndId()) <= 0;
            }
            return true;
        }

        private static int compare(string id, string bound)
        {
            id = id ?? "";
            bound = bound?.Trim() ?? "";
            return long.TryParse(id, out var number) && long.TryParse(bound, out var boundNumber)
                ? number.CompareTo(boundNumber)
                : string.CompareOrdinal(id, bound);
        }
    }
}
