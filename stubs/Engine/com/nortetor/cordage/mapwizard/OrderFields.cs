// Stand-in for the shipping engine (com.nortetor.*): reads and writes the order field a map link names (the fields of FieldLists).
using System;
using System.Globalization;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace com.nortetor.cordage.mapwizard
{
    internal static class OrderFields
    {
        /// <summary>The field as text; null when the order has no value there. The level picks the item (from 0) or the custom field.</summary>
        internal static string read(Order order, LinkDestination destination, int level)
        {
            var name = destination.toString();
            var address = Address(order, name, false, out var field);
            if (field != null)
            {
                return address == null ? null : Text(AddressField(address, field));
            }
            if (name.StartsWith("Item ", StringComparison.Ordinal))
            {
                var items = order.getItemsBag();
                if (level >= items.size()) return null;
                var item = (OrderItem)items.get(level);
                switch (name)
                {
                    case "Item SKU": return Text(item.getPartNumber());
                    case "Item Description": return Text(item.getDescription());
                    case "Item Quantity": return Text(item.getQuantity());
                    case "Item Price": return Amount(item.getUnitPrice());
                    case "Item Weight": return Text(item.getWeight());
                }
                return null;
            }
            switch (name)
            {
                case "Order ID": return order.getId();
                case "Order Date": return Text(order.getOrderedAtString());
                case "Ship Via": return Text(order.getShipVia());
                case "Shipping Charge": return Amount(order.getSnH());
                case "Order Total": return Amount(order.getTotal());
                case "Notes": return Text(order.getMessage());
                case "Custom Field": return Text(order.getCustomField(level + 1));
            }
            return null;
        }

        /// <summary>
        /// Sets the field from text; blank text leaves it alone. Item fields go to the item given. Weights without a unit are in
        /// weightUnit; dates are read in dateFormat (the map's) or else in any usual form. A bad number throws NumberFormatException.
        /// </summary>
        internal static void write(Order order, OrderItem item, LinkDestination destination, int level, string value,
            DBWeight.Unit weightUnit, string dateFormat, bool lastNameFirst)
        {
            if (string.IsNullOrWhiteSpace(value)) return;
            value = value.Trim();
            var name = destination.toString();
            var address = Address(order, name, true, out var field);
            if (field != null)
            {
                SetAddressField(address, field, value, lastNameFirst);
                return;
            }
            switch (name)
            {
                case "Item SKU": item.setPartNumber(DBString.of(value)); break;
                case "Item Description": item.setDescription(DBString.of(value)); break;
                case "Item Quantity": item.setQuantity(DBInt.of(value)); break;
                case "Item Price": item.setUnitPrice(DBMoney.of(value)); break;
                case "Item Weight": item.setWeight(DBWeight.parse(value, weightUnit)); break;
                case "Order ID": order.setId(value); break;
                case "Order Date": order.setOrderDate(Date(value, dateFormat)); break;
                case "Ship Via": order.setShipVia(DBString.of(value)); break;
                case "Shipping Charge": order.setSnH(DBMoney.of(value)); break;
                case "Order Total": order.setTotal(DBMoney.of(value)); break;
                case "Notes": order.setMessage(DBString.of(value)); break;
                case "Custom Field": order.setCustomField(level + 1, DBString.of(value)); break;
            }
        }

        /// <summary>The address a "Ship To ...", "Ship From ..." or "Bill To ..." field is in, and the field's name in it (null for other fields).</summary>
        private static OrderAddress Address(Order order, string name, bool create, out string field)
        {
            foreach (var prefix in new[] { "Ship To ", "Ship From ", "Bill To " })
            {
                if (!name.StartsWith(prefix, StringComparison.Ordinal)) continue;
                field = name.Substring(prefix.Length);
                switch (prefix)
                {
                    case "Ship To ": return order.getShippingAddress();
                    case "Bill To ": return order.getBillingAddress();
                }
                if (order.getFromAddress() == null && create)
                {
                    order.setFromAddress(new OrderAddress());
                }
                return order.getFromAddress();
            }
            field = null;
            return null;
        }

        private static DBString AddressField(OrderAddress address, string field)
        {
            switch (field)
            {
                case "Name": return address.getName();
                case "Company": return address.getCompany();
                case "Address 1": return address.getAddress1();
                case "Address 2": return address.getAddressApt();
                case "City": return address.getCity();
                case "State": return address.getState();
                case "Zip": return address.getZip();
                case "Country": return address.getCountryString();
                case "Phone": return address.getPhone();
                case "Email": return address.getEmail();
            }
            return null;
        }

        /// <summary>With lastNameFirst, a name reads "Last, First" or "Last First".</summary>
        private static void SetAddressField(OrderAddress address, string field, string value, bool lastNameFirst)
        {
            var text = DBString.of(value);
            switch (field)
            {
                case "Name":
                    if (!lastNameFirst)
                    {
                        address.setName(text);
                        break;
                    }
                    var split = value.IndexOf(',') >= 0 ? value.IndexOf(',') : value.IndexOf(' ');
                    address.setNameLast(DBString.of(split < 0 ? value : value.Substring(0, split).Trim(), true));
                    address.setNameFirst(DBString.of(split < 0 ? "" : value.Substring(split + 1).Trim(), true));
                    break;
                case "Company": address.setCompany(text); break;
                case "Address 1": address.setAddress1(text); break;
                case "Address 2": address.setAddressApt(text); break;
                case "City": address.setCity(text); break;
                case "State": address.setState(text); break;
                case "Zip": address.setZip(text); break;
                case "Country": address.setCountryString(text); break;
                case "Phone": address.setPhone(text); break;
                case "Email": address.setEmail(text); break;
            }
        }

        /// <summary>Unix time (seconds) of a local date; the map's pattern is a Java one ("M/d/y h:m:s aa").</summary>
        private static long Date(string value, string dateFormat)
        {
            var formats = string.IsNullOrWhiteSpace(dateFormat)
                ? new string[0]
                : new[] { dateFormat.Replace("aa", "tt"), System.Text.RegularExpressions.Regex.Replace(dateFormat.Replace("aa", "tt"), "y+", "yyyy") };
            DateTime date;
            if (!(formats.Length > 0 && DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date))
                && !DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date))
            {
                throw new java.lang.NumberFormatException("Not a date: \"" + value + "\"");
            }
            return new DateTimeOffset(date).ToUnixTimeSeconds();
        }

        private static string Text(DBType value) => value == null || !value.isSet() ? null : value.toString();

        private static string Amount(DBMoney value) => value == null || !value.isSet() ? null : value.getAmountString(null);
    }
}
