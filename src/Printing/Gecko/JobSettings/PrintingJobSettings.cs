/*
 * Settings for jobs sent to a real printer: the constructor loads the default printer's own
 * settings, LoadSavedSettings overlays Gecko's saved preferences, and SetRequiredValues turns
 * print-to-file off after the shared defaults.
 */
using com.nortetor.cordage.config;
using Gecko;

namespace ReadyShipper.Printing.Gecko.JobSettings
{
    public class PrintingJobSettings : GeckoJobSettings
    {
        public PrintingJobSettings(nsIPrintSettingsService service, Preferences preferences) :
            base(service, preferences)
        {
            service.InitPrintSettingsFromPrinter(Settings.GetPrinterNameAttribute(), Settings);
        }

        public void LoadSavedSettings()
        {
            Service.InitPrintSettingsFromPrefs(Settings, true, uint.MaxValue);
        }

        public override void SetRequiredValues()
        {
            base.SetRequiredValues();
            
            Settings.SetPrintToFileAttribute(false);
        }
    }
}
