// Stand-in for GeckoFX: the print settings service. The default printer is the system's; saved
// settings are kept in memory for the session, per printer name, and every value is saved.
using System.Collections.Generic;
using System.Drawing.Printing;

namespace Gecko
{
    internal sealed class PrintSettingsService : nsIPrintSettingsService
    {
        internal static readonly PrintSettingsService Instance = new PrintSettingsService();

        private readonly Dictionary<string, PrintSettings> _saved = new Dictionary<string, PrintSettings>();

        public nsIPrintSettings GetNewPrintSettingsAttribute() => new PrintSettings();

        /// <summary>The system's default printer, or an empty string when there is none.</summary>
        public string GetDefaultPrinterNameAttribute()
        {
            var settings = new PrinterSettings();
            return settings.IsValid ? settings.PrinterName : string.Empty;
        }

        public void InitPrintSettingsFromPrinter(string aPrinterName, nsIPrintSettings aPrintSettings)
        {
            aPrintSettings.SetPrinterNameAttribute(aPrinterName);
        }

        public void InitPrintSettingsFromPrefs(nsIPrintSettings aPrintSettings, bool aUsePrinterNamePrefix, uint aFlags)
        {
            lock (_saved)
            {
                if (_saved.TryGetValue(PrefsKey(aPrintSettings, aUsePrinterNamePrefix), out var saved))
                    ((PrintSettings) aPrintSettings).CopyFrom(saved);
            }
        }

        public void SavePrintSettingsToPrefs(nsIPrintSettings aPrintSettings, bool aUsePrinterNamePrefix, uint aFlags)
        {
            var copy = new PrintSettings();
            copy.CopyFrom((PrintSettings) aPrintSettings);
            lock (_saved)
            {
                _saved[PrefsKey(aPrintSettings, aUsePrinterNamePrefix)] = copy;
            }
        }

        private static string PrefsKey(nsIPrintSettings settings, bool usePrinterName)
        {
            return usePrinterName ? settings.GetPrinterNameAttribute() ?? string.Empty : string.Empty;
        }
    }
}
