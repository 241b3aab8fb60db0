/*
 * Export settings for previews, finished in the constructor: it applies the form, the file name
 * and the base required values, keeps print-to-file on and turns off the progress display.
 */
using com.nortetor.cordage.config;
using Gecko;

namespace ReadyShipper.Printing.Gecko.JobSettings
{
    public class PreviewJobSettings : ExportJobSettings
    {
        public PreviewJobSettings(nsIPrintSettingsService service, PrintingForm form, string fileName, Preferences preferences) :
            base(service, preferences)
        {
            UpdateFromPrintingForm(form);
            SetToFileName(fileName);
            
            SetRequiredValues();

            Settings.SetShowPrintProgressAttribute(false);
        }
    }
}
