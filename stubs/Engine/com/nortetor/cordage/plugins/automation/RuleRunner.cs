// Stand-in for the shipping engine (com.nortetor.*): runs an automation rule on an order: checks its filters, then applies its actions.
using System;
using System.Linq;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.automation.enums;
using com.nortetor.cordage.plugins.automation.wizard.action.box;
using com.nortetor.cordage.plugins.automation.wizard.action.item;
using com.nortetor.cordage.plugins.automation.wizard.action.order;
using com.nortetor.cordage.plugins.automation.wizard.action.order.asendia;
using com.nortetor.cordage.plugins.automation.wizard.action.order.easypost;
using com.nortetor.cordage.plugins.automation.wizard.filter;
using com.nortetor.cordage.plugins.automation.wizard.filter.item;
using com.nortetor.cordage.plugins.automation.wizard.filter.logical;
using com.nortetor.cordage.plugins.automation.wizard.filter.order;
using com.nortetor.cordage.util.dbtypes;
using Action = com.nortetor.cordage.plugins.automation.wizard.action.Action;

namespace com.nortetor.cordage.plugins.automation
{
    internal static class RuleRunner
    {
        /// <summary>
        /// Order and box actions run when every filter accepts the order (an item filter accepts it when one of its items
        /// passes); item actions change the items every filter accepts. Shipping, printing, duties payor and UPS Simple Rate
        /// actions reach a carrier or a printer: the stand-in does nothing for them. A value that is a template other than
        /// the box value templates is left alone.
        /// </summary>
        internal static void run(AutomationRule rule, Order order)
        {
            if (!rule.Filters.All(filter => matches(filter, order, null))) return;
            foreach (var action in rule.Actions)
            {
                var value = action.getValue() ?? "";
                switch (action)
                {
                    case ItemAction _:
                        foreach (var item in order.getItemsBag().toArray().Cast<OrderItem>().Where(item => rule.Filters.All(filter => matches(filter, order, item))))
                        {
                            apply(action, value, item);
                        }
                        break;
                    case BoxAction _:
                        foreach (var box in order.getBoxesBag().toArray().Cast<OrderBox>())
                        {
                            apply(action, value, box);
                        }
                        break;
                    default:
                        apply(action, value, order);
                        break;
                }
            }
            order.changed();
        }

        private static bool matches(Filter filter, Order order, OrderItem item)
        {
            var value = filter.getValue() ?? "";
            switch (filter)
            {
                case AllOfThemFilter all:
                    return all.getFilters().toArray().Cast<Filter>().All(f => matches(f, order, item));
                case AnyOfThemFilter any:
                    return any.getFilters().toArray().Cast<Filter>().Any(f => matches(f, order, item));
                case WeightOrderFilter _:
                    var weights = order.getBoxesBag().toArray().Cast<OrderBox>().Select(box => box.getTotalWeight()).Where(w => w != null && w.isSet()).ToList();
                    return weights.Count > 0 && compare(weights.Sum(w => w.doubleValue(DBWeight.Unit.G)), DBWeight.of(value).doubleValue(DBWeight.Unit.G), filter.getOperator());
                case UnitPriceItemFilter _:
                    if (item == null) return order.getItemsBag().toArray().Cast<OrderItem>().Any(i => matches(filter, order, i));
                    var price = item.getUnitPrice();
                    return price != null && price.isSet() && compare(price.getAmount().doubleValue(), DBMoney.of(value).getAmount().doubleValue(), filter.getOperator());
                case ShipToCountryOrderFilter _:
                    var country = order.getShippingAddress().getCountryString().toString("").Trim();
                    return value.Split(',').Any(c => string.Equals(c.Trim(), country, StringComparison.OrdinalIgnoreCase));
                case ShippingStatusOrderFilter _:
                    return order.getShippingStatus()?.getId() == value;
            }
            // ViewRelationOrderFilter: which views hold an order is the cloud's knowledge, not the stand-in's.
            return false;
        }

        private static bool compare(double value, double bound, Operator op)
        {
            if (op == NumericOperator.GTE) return value >= bound;
            if (op == NumericOperator.LT) return value < bound;
            return value == bound;
        }

        private static void apply(Action action, string value, Order order)
        {
            switch (action)
            {
                case SetShipViaOrderAction _: order.setShipVia(DBString.of(value, true)); break;
                case SetShipTypeOrderAction _: order.setShipType(DBString.of(value, true)); break;
                case AsendiaIncotermOrderAction _:
                case EasyPostIncotermOrderAction _: order.setIncoterm(DBString.of(value, true)); break;
                case SetBillingStatusOrderAction _:
                    var billing = BillingStatus.values().FirstOrDefault(s => s.getId() == value);
                    if (billing != null) order.setBillingStatus(billing);
                    break;
                case SetShippingStatusOrderAction _:
                    var shipping = ShippingStatus.values().FirstOrDefault(s => s.getId() == value);
                    if (shipping != null) order.setShippingStatus(shipping);
                    break;
                case SetTagsOrderAction tags:
                    var names = value.Split(',').Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
                    if (tags.getCommand() == SetTagsOrderAction.ActionCommand.REMOVE)
                    {
                        order.setTags(order.getTags().Where(t => !names.Contains(t)).ToArray());
                        break;
                    }
                    if (tags.getCommand() == SetTagsOrderAction.ActionCommand.SET) order.setTags(new string[0]);
                    order.addTags(new java.util.ArrayList(names));
                    break;
            }
        }

        private static void apply(Action action, string value, OrderBox box)
        {
            switch (action)
            {
                case SetOverriddenWeightBoxAction _: box.setOverrideWeight(DBWeight.of(value)); break;
                case SetInsuranceTypeBoxAction _: box.setInsuranceType(DBString.of(value, true)); break;
                case SetDeliveryConfirmationBoxAction _: box.setDeliveryConfirmation(DBString.of(value, true)); break;
                case SetDeclaredValueBoxAction _:
                    box.setDeclaredValue(value == SetDeclaredValueBoxAction.Target.ITEMS_TOTAL.getName() ? itemsTotal(box) : DBMoney.UNSET);
                    break;
                case SetInsuredValueBoxAction _:
                    if (value == SetInsuredValueBoxAction.Values.DECLARED_VALUE.getTemplateValue()) box.setInsuranceValue(box.getDeclaredValue());
                    else if (value == SetInsuredValueBoxAction.Values.ITEMS_TOTAL.getTemplateValue()) box.setInsuranceValue(itemsTotal(box));
                    else if (!value.StartsWith("{{", StringComparison.Ordinal)) box.setInsuranceValue(DBMoney.of(value));
                    break;
            }
        }

        private static void apply(Action action, string value, OrderItem item)
        {
            if (value.StartsWith("{{", StringComparison.Ordinal)) return;
            switch (action)
            {
                case SetDescriptionItemAction _: item.setDescription(DBString.of(value, true)); break;
                case SetUnitPriceItemAction _: item.setUnitPrice(DBMoney.of(value)); break;
                case SetUnitWeightItemAction _: item.setWeight(DBWeight.of(value)); break;
            }
        }

        /// <summary>Unit price times quantity, summed over the box's items that have both.</summary>
        private static DBMoney itemsTotal(OrderBox box)
        {
            var total = box.getItems().Where(i => i.getUnitPrice() != null && i.getUnitPrice().isSet() && i.getQuantity() != null && i.getQuantity().isSet())
                .Sum(i => (decimal)i.getUnitPrice().getAmount().doubleValue() * i.getQuantity().intValue());
            return DBMoney.of(total.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
