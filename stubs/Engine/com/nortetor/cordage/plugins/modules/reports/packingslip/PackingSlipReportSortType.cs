// Stand-in for the shipping engine (com.nortetor.*): how the packing slip report sorts items (enum-like constants).
namespace com.nortetor.cordage.plugins.modules.reports.packingslip
{
    public sealed class PackingSlipReportSortType
    {
        public static readonly PackingSlipReportSortType NONE = new PackingSlipReportSortType("NONE", "None");
        public static readonly PackingSlipReportSortType SKU = new PackingSlipReportSortType("SKU", "SKU");
        public static readonly PackingSlipReportSortType LOCATION = new PackingSlipReportSortType("LOCATION", "Location");
        public static readonly PackingSlipReportSortType DESCRIPTION = new PackingSlipReportSortType("DESCRIPTION", "Description");
        public static readonly PackingSlipReportSortType QUANTITY = new PackingSlipReportSortType("QUANTITY", "Quantity");

        private readonly string _name;
        private readonly string _displayName;

        private PackingSlipReportSortType(string name, string displayName)
        {
            _name = name;
            _displayName = displayName;
        }

        public string getDisplayName() => _displayName;
        public override string ToString() => _name;
    }
}
