// Stand-in for GeckoFX: the XPCOM interface holding the settings of one print job.
namespace Gecko
{
    public interface nsIPrintSettings
    {
        double GetMarginTopAttribute();
        double GetMarginLeftAttribute();
        double GetMarginRightAttribute();
        double GetMarginBottomAttribute();
        int GetNumCopiesAttribute();
        short GetPaperDataAttribute();
        string GetPrinterNameAttribute();

        void SetMarginTopAttribute(double aMarginTop);
        void SetMarginLeftAttribute(double aMarginLeft);
        void SetMarginRightAttribute(double aMarginRight);
        void SetMarginBottomAttribute(double aMarginBottom);
        void SetUnwriteableMarginTopAttribute(int aUnwriteableMarginTop);
        void SetUnwriteableMarginLeftAttribute(int aUnwriteableMarginLeft);
        void SetUnwriteableMarginRightAttribute(int aUnwriteableMarginRight);
        void SetUnwriteableMarginBottomAttribute(int aUnwriteableMarginBottom);
        void SetHeaderStrLeftAttribute(string aHeaderStrLeft);
        void SetHeaderStrCenterAttribute(string aHeaderStrCenter);
        void SetHeaderStrRightAttribute(string aHeaderStrRight);
        void SetFooterStrLeftAttribute(string aFooterStrLeft);
        void SetFooterStrCenterAttribute(string aFooterStrCenter);
        void SetFooterStrRightAttribute(string aFooterStrRight);
        void SetNumCopiesAttribute(int aNumCopies);
        void SetOrientationAttribute(int aOrientation);
        void SetOutputFormatAttribute(short aOutputFormat);
        void SetPaperDataAttribute(short aPaperData);
        void SetPaperSizeTypeAttribute(short aPaperSizeType);
        void SetPaperSizeUnitAttribute(short aPaperSizeUnit);
        void SetPaperWidthAttribute(double aPaperWidth);
        void SetPaperHeightAttribute(double aPaperHeight);
        void SetPrintBGColorsAttribute(bool aPrintBGColors);
        void SetPrintBGImagesAttribute(bool aPrintBGImages);
        void SetPrintSilentAttribute(bool aPrintSilent);
        void SetPrintToFileAttribute(bool aPrintToFile);
        void SetShowPrintProgressAttribute(bool aShowPrintProgress);
        void SetShrinkToFitAttribute(bool aShrinkToFit);
        void SetPrinterNameAttribute(string aPrinterName);
        void SetToFileNameAttribute(string aToFileName);
    }
}
