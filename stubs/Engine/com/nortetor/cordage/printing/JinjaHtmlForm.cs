// Stand-in for the shipping engine (com.nortetor.*): an HTML form template (label, form or report) and its rendering.
using com.nortetor.cordage.config;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.modules.reports.packingslip;
using com.nortetor.cordage.util.dbtypes;
using java.nio.file;

namespace com.nortetor.cordage.printing
{
    public class JinjaHtmlForm
    {
        private const string NoRenderer = "Rendering HTML form templates needs the shipping engine's template renderer, which the stand-in does not have.";

        /// <summary>The form's settings (name, size, orientation, type) come from the template; the stand-in reads none.</summary>
        public JinjaHtmlForm(Path path)
        {
        }

        public DBString getName() => DBString.UNSET;
        public DBLength getWidth() => DBLength.UNSET;
        public DBLength getHeight() => DBLength.UNSET;
        public java.util.Optional getOrientation() => java.util.Optional.empty();
        public java.util.Optional getType() => java.util.Optional.empty();
        public DBBoolean getIsIMb() => DBBoolean.UNSET;

        /// <summary>Renders the template for the order into the output folder and gives the HTML file's path.</summary>
        public static string renderCustomPrinting(Path template, Path outputFolder, Order order)
        {
            throw new java.lang.RuntimeException(NoRenderer);
        }

        public sealed class PageOrientation
        {
            public static readonly PageOrientation PORTRAIT = new PageOrientation("PORTRAIT");
            public static readonly PageOrientation LANDSCAPE = new PageOrientation("LANDSCAPE");

            private readonly string _name;

            private PageOrientation(string name)
            {
                _name = name;
            }

            public override string ToString() => _name;
        }

        public sealed class PageType
        {
            public static readonly PageType LABEL = new PageType("LABEL");
            public static readonly PageType REPORT = new PageType("REPORT");

            private readonly string _name;

            private PageType(string name)
            {
                _name = name;
            }

            public override string ToString() => _name;
        }

        /// <summary>Renders the report templates; each gives the path of the HTML file it wrote.</summary>
        public static class Reports
        {
            public static string renderPackingSlipReport(Path template, Path outputFolder, java.util.List orders, bool includeTotals,
                bool hidePrices, PackingSlipReportSortType sortType, bool reverseSort)
            {
                throw new java.lang.RuntimeException(NoRenderer);
            }

            public static string renderPickReport(Path template, Path outputFolder, string companyName, DBDate start, DBDate end,
                java.util.List orders, PickReportSortType sortType, bool reverseSort)
            {
                throw new java.lang.RuntimeException(NoRenderer);
            }

            public static string renderShipManifestReport(Path template, Path outputFolder, string companyName, DBDate start, DBDate end,
                java.util.List orders)
            {
                throw new java.lang.RuntimeException(NoRenderer);
            }
        }
    }
}
