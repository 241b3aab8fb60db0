// Stand-in for the shipping engine (com.nortetor.*): an HTML form template (label, form or report) and its rendering.
using System;
using System.Collections.Generic;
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

        // The form's settings, from "key: value" lines of the template's leading {# ... #} comment.
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();

        /// <summary>The form's settings (name, width, height, orientation, type) come from the template's leading comment; a template without one has none.</summary>
        public JinjaHtmlForm(Path path)
        {
            var text = System.IO.File.ReadAllText(path.ToString()).TrimStart();
            var end = text.IndexOf("#}", StringComparison.Ordinal);
            if (!text.StartsWith("{#") || end < 0)
            {
                return;
            }
            foreach (var line in text.Substring(2, end - 2).Split('\n'))
            {
                var colon = line.IndexOf(':');
                if (colon > 0)
                {
                    _settings[line.Substring(0, colon).Trim().ToLowerInvariant()] = line.Substring(colon + 1).Trim();
                }
            }
        }

        private string setting(string key) => _settings.TryGetValue(key, out var value) ? value : null;

        public DBString getName() => DBString.of(setting("name"), true);
        public DBLength getWidth() => DBLength.of(setting("width"));
        public DBLength getHeight() => DBLength.of(setting("height"));
        public java.util.Optional getOrientation() => java.util.Optional.ofNullable(typeof(PageOrientation).GetField(setting("orientation") ?? "")?.GetValue(null));
        public java.util.Optional getType() => java.util.Optional.ofNullable(typeof(PageType).GetField(setting("type") ?? "")?.GetValue(null));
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
