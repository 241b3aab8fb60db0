// Stand-in for the shipping engine (com.nortetor.*): the item order of a pick report.
namespace com.nortetor.cordage.config
{
    public sealed class PickReportSortType
    {
        public static readonly PickReportSortType NONE = new PickReportSortType("None", "");
        public static readonly PickReportSortType ITEM_ID = new PickReportSortType("Item ID", "item_id");
        public static readonly PickReportSortType SKU = new PickReportSortType("SKU", "sku");
        public static readonly PickReportSortType LOCATION = new PickReportSortType("Location", "location");
        public static readonly PickReportSortType DESCRIPTION = new PickReportSortType("Description", "description");
        public static readonly PickReportSortType QUANTITY = new PickReportSortType("Quantity", "quantity");

        private readonly string displayName;
        private readonly string readyCloudSortKey;

        private PickReportSortType(string displayName, string readyCloudSortKey)
        {
            this.displayName = displayName;
            this.readyCloudSortKey = readyCloudSortKey;
        }

        public string getDisplayName() => displayName;

        /// <summary>The sort field the cloud order service is asked for; empty for no sorting.</summary>
        public string getReadyCloudSortKey() => readyCloudSortKey;

        public override string ToString() => displayName;
    }
}
