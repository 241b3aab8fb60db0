// Stand-in for the shipping engine (com.nortetor.*): the order fields a map wizard step links, one list per step.
using System.Linq;

namespace com.nortetor.cordage.mapwizard
{
    public static class FieldLists
    {
        public static readonly LinkDestination[] ORDER =
        {
            new LinkDestination("Order ID"),
            new LinkDestination("Order Date"),
            new LinkDestination("Ship Via"),
            new LinkDestination("Shipping Charge"),
            new LinkDestination("Order Total"),
            new LinkDestination("Notes"),
        };

        /// <summary>The address lists hold the same fields in the same order, so one can be copied into another.</summary>
        public static readonly LinkDestination[] SHIP_TO = Address("Ship To");
        public static readonly LinkDestination[] SHIP_FROM = Address("Ship From");
        public static readonly LinkDestination[] BILL_TO = Address("Bill To");

        public static readonly LinkDestination[] LINE_ITEMS =
        {
            new LinkDestination("Item SKU", 3),
            new LinkDestination("Item Description", 3),
            new LinkDestination("Item Quantity", 3),
            new LinkDestination("Item Price", 3),
            new LinkDestination("Item Weight", 3),
        };

        public static readonly LinkDestination[] CUSTOM_FIELDS =
        {
            new LinkDestination("Custom Field", 5),
        };

        /// <summary>The field of that name in any list (a stored map names its fields); null when there is none.</summary>
        public static LinkDestination forName(string name)
        {
            return ORDER.Concat(SHIP_TO).Concat(SHIP_FROM).Concat(BILL_TO).Concat(LINE_ITEMS).Concat(CUSTOM_FIELDS).FirstOrDefault(field => field.toString() == name);
        }

        private static LinkDestination[] Address(string prefix)
        {
            return new[] { "Name", "Company", "Address 1", "Address 2", "City", "State", "Zip", "Country", "Phone", "Email" }
                .Select(field => new LinkDestination(prefix + " " + field))
                .ToArray();
        }
    }
}
