// Stand-in for GeckoFX: print settings that hold the values set on them.
using System.Collections.Generic;

namespace Gecko
{
    internal sealed class PrintSettings : nsIPrintSettings
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>
        {
            ["NumCopies"] = 1
        };

        /// <summary>Copies every value set on source over this one's.</summary>
        internal void CopyFrom(PrintSettings source)
        {
            foreach (var value in source._values)
                _values[value.Key] = value.Value;
        }

        private T Get<T>(string name) => _values.TryGetValue(name, out var value) ? (T) value : default(T);

        private void Set(string name, object value) => _values[name] = value;

        public double GetMarginTopAttribute() => Get<double>("MarginTop");
        public double GetMarginLeftAttribute() => Get<double>("MarginLeft");
        public double GetMarginRightAttribute() => Get<double>("MarginRight");
        public double GetMarginBottomAttribute() => Get<double>("MarginBottom");
        public int GetNumCopiesAttribute() => Get<int>("NumCopies");
        public short GetPaperDataAttribute() => Get<short>("PaperData");
        public string GetPrinterNameAttribute() => Get<string>("PrinterName");

        public void SetMarginTopAttribute(double aMarginTop) => Set("MarginTop", aMarginTop);
        public void SetMarginLeftAttribute(double aMarginLeft) => Set("MarginLeft", aMarginLeft);
        public void SetMarginRightAttribute(double aMarginRight) => Set("MarginRight", aMarginRight);
        public void SetMarginBottomAttribute(double aMarginBottom) => Set("MarginBottom", aMarginBottom);
        public void SetUnwriteableMarginTopAttribute(int aUnwriteableMarginTop) => Set("UnwriteableMarginTop", aUnwriteableMarginTop);
        public void SetUnwriteableMarginLeftAttribute(int aUnwriteableMarginLeft) => Set("UnwriteableMarginLeft", aUnwriteableMarginLeft);
        public void SetUnwriteableMarginRightAttribute(int aUnwriteableMarginRight) => Set("UnwriteableMarginRight", aUnwriteableMarginRight);
        public void SetUnwriteableMarginBottomAttribute(int aUnwriteableMarginBottom) => Set("UnwriteableMarginBottom", aUnwriteableMarginBottom);
        public void SetHeaderStrLeftAttribute(string aHeaderStrLeft) => Set("HeaderStrLeft", aHeaderStrLeft);
        public void SetHeaderStrCenterAttribute(string aHeaderStrCenter) => Set("HeaderStrCenter", aHeaderStrCenter);
        public void SetHeaderStrRightAttribute(string aHeaderStrRight) => Set("HeaderStrRight", aHeaderStrRight);
        public void SetFooterStrLeftAttribute(string aFooterStrLeft) => Set("FooterStrLeft", aFooterStrLeft);
        public void SetFooterStrCenterAttribute(string aFooterStrCenter) => Set("FooterStrCenter", aFooterStrCenter);
        public void SetFooterStrRightAttribute(string aFooterStrRight) => Set("FooterStrRight", aFooterStrRight);
        public void SetNumCopiesAttribute(int aNumCopies) => Set("NumCopies", aNumCopies);
        public void SetOrientationAttribute(int aOrientation) => Set("Orientation", aOrientation);
        public void SetOutputFormatAttribute(short aOutputFormat) => Set("OutputFormat", aOutputFormat);
        public void SetPaperDataAttribute(short aPaperData) => Set("PaperData", aPaperData);
        public void SetPaperSizeTypeAttribute(short aPaperSizeType) => Set("PaperSizeType", aPaperSizeType);
        public void SetPaperSizeUnitAttribute(short aPaperSizeUnit) => Set("PaperSizeUnit", aPaperSizeUnit);
        public void SetPaperWidthAttribute(double aPaperWidth) => Set("PaperWidth", aPaperWidth);
        public void SetPaperHeightAttribute(double aPaperHeight) => Set("PaperHeight", aPaperHeight);
        public void SetPrintBGColorsAttribute(bool aPrintBGColors) => Set("PrintBGColors", aPrintBGColors);
        public void SetPrintBGImagesAttribute(bool aPrintBGImages) => Set("PrintBGImages", aPrintBGImages);
        public void SetPrintSilentAttribute(bool aPrintSilent) => Set("PrintSilent", aPrintSilent);
        public void SetPrintToFileAttribute(bool aPrintToFile) => Set("PrintToFile", aPrintToFile);
        public void SetShowPrintProgressAttribute(bool aShowPrintProgress) => Set("ShowPrintProgress", aShowPrintProgress);
        public void SetShrinkToFitAttribute(bool aShrinkToFit) => Set("ShrinkToFit", aShrinkToFit);
        public void SetPrinterNameAttribute(string aPrinterName) => Set("PrinterName", aPrinterName);
        public void SetToFileNameAttribute(string aToFileName) => Set("ToFileName", aToFileName);
    }
}
