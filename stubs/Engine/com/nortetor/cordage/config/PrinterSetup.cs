// Stand-in for the shipping engine (com.nortetor.*): the printer, paper, copies and margins last used (Preferences.getPrintSetup()).
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.config
{
    public class PrinterSetup
    {
        private string printerName;
        private short paperData;
        private int copies = 1;
        private Margin margin;

        public string getPrinterName() => printerName;
        public void setPrinterName(string value) => printerName = value;
        public short getPaperData() => paperData;
        public void setPaperData(short value) => paperData = value;
        public int getCopies() => copies;
        public void setCopies(int value) => copies = value;
        public Margin getMargin() => margin;
        public void setMargin(Margin value) => margin = value;

        internal JToken toJson()
        {
            var json = new JObject { ["printerName"] = printerName, ["paperData"] = paperData, ["copies"] = copies };
            if (margin != null)
            {
                json["margin"] = new JArray(margin.getLeft(), margin.getTop(), margin.getRight(), margin.getBottom());
            }
            return json;
        }

        internal static object fromJson(JToken token)
        {
            var setup = new PrinterSetup
            {
                printerName = (string)token["printerName"],
                paperData = (short?)token["paperData"] ?? 0,
                copies = (int?)token["copies"] ?? 1,
            };
            if (token["margin"] is JArray m && m.Count == 4)
            {
                setup.margin = new Margin((double)m[0], (double)m[1], (double)m[2], (double)m[3]);
            }
            return setup;
        }

        /// <summary>Page margins in inches.</summary>
        public sealed class Margin
        {
            private readonly double left;
            private readonly double top;
            private readonly double right;
            private readonly double bottom;

            public Margin(double left, double top, double right, double bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            public double getLeft() => left;
            public double getTop() => top;
            public double getRight() => right;
            public double getBottom() => bottom;
        }
    }
}
