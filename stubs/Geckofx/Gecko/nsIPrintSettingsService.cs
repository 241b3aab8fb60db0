// Stand-in for GeckoFX: the XPCOM service that makes, fills and saves print settings.
namespace Gecko
{
    public interface nsIPrintSettingsService
    {
        nsIPrintSettings GetNewPrintSettingsAttribute();

        string GetDefaultPrinterNameAttribute();

        void InitPrintSettingsFromPrinter(string aPrinterName, nsIPrintSettings aPrintSettings);

        void InitPrintSettingsFromPrefs(nsIPrintSettings aPrintSettings, bool aUsePrinterNamePrefix, uint aFlags);

        void SavePrintSettingsToPrefs(nsIPrintSettings aPrintSettings, bool aUsePrinterNamePrefix, uint aFlags);
    }
}
