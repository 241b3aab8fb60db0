/*
 * Print settings for writing a page to a file: the constructor sets silent, print-to-file and
 * output format 2 once, and SetToFileName sets the destination for each job.
 */
using com.nortetor.cordage.config;
using Gecko;

namespace ReadyShipper.Printing.Gecko.JobSettings
{
    public class ExportJobSettings : GeckoJobSettings
    {
        public ExportJobSettings(nsIPrintSettingsService service, Preferences preferences) :
            base(service, preferences)
        {
            Settings.SetPrintSilentAttribute(true);
            Settings.SetPrintToFileAttribute(true);
            Settings.SetOutputFormatAttribute(2);
        }
        
        public void SetToFileName(string fileName)
        {
            Settings.SetToFileNameAttribute(fileName);
        }
    }
}
