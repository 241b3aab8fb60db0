/*
 * Wraps one Gecko nsIPrintSettings object and fills it from a printing form and the application's
 * saved print setup. Subclasses set job-specific attributes, and GeckoHtmlPrinter calls
 * UpdateFromPrintingForm before SetRequiredValues, so attributes set by the later call replace
 * earlier ones.
 */
using System;
using System.Drawing.Printing;
using com.nortetor.cordage.config;
using com.nortetor.cordage.printing;
using Gecko;

namespace ReadyShipper.Printing.Gecko.JobSettings
{
    public class GeckoJobSettings
    {
        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        protected nsIPrintSettingsService Service { get; private set; }

        protected Preferences Preferences { get; private set; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public nsIPrintSettings Settings { get; private set; }

        public GeckoJobSettings(nsIPrintSettingsService service, Preferences preferences)
        {
            Service = service;
            // Each instance gets its own settings object from the service. It starts on the
            // default printer with orientation 1, the value UpdateFromPrintingForm uses for any
            // non-portrait form.
            Settings = service.GetNewPrintSettingsAttribute();
            Preferences = preferences;

            Settings.SetPrinterNameAttribute(service.GetDefaultPrinterNameAttribute());
            Settings.SetOrientationAttribute(1);
        }

        public void UpdateFromPrintingForm(PrintingForm printingForm)
        {
            // A null form changes nothing. Paper size is set only when both width and height are
            // present, and orientation only when the form has one; otherwise the previous values
            // stay.
            if (printingForm == null)
            {
                return;
            }

            if (printingForm.Width.HasValue && printingForm.Height.HasValue)
            {
                Settings.SetPaperSizeUnitAttribute(0);
                Settings.SetPaperWidthAttribute(printingForm.Width.Value);
                Settings.SetPaperHeightAttribute(printingForm.Height.Value);
            }

            if (printingForm.Orientation == null)
            {
                return;
            }

            // PORTRAIT maps to 0 and every other orientation maps to 1.
            Settings.SetOrientationAttribute(printingForm.Orientation == JinjaHtmlForm.PageOrientation.PORTRAIT ? 0 : 1);
        }

        /// <summary>
        /// Looks for an exact, case-sensitive match among the installed printer names; a null name
        /// returns false.
        /// </summary>
        public bool IsPrinterAvailable(string printerName)
        {
            foreach (string installedPrinter in PrinterSettings.InstalledPrinters)
            {
                if (installedPrinter.Equals(printerName))
                {
                    return true;
                }
            }

            return false;
        }

        // NOTE: this function sets the settings and values need it by cordage printer that we dont have control
        public virtual void SetRequiredValues()
        {
            // Fixed values come first: no shrinking, background colours and images on, zero
            // unwriteable margins and empty header and footer strings. The application's print
            // setup then supplies printer, paper, margins and copies. Any exception is logged and
            // swallowed, leaving whatever was set before the throw.
            try
            {
                Settings.SetShrinkToFitAttribute(false);

                // Must be set to display correctlly the color and images
                Settings.SetPrintBGColorsAttribute(true);
                Settings.SetPrintBGImagesAttribute(true);

                Settings.SetUnwriteableMarginTopAttribute(0);
                Settings.SetUnwriteableMarginBottomAttribute(0);
                Settings.SetUnwriteableMarginLeftAttribute(0);
                Settings.SetUnwriteableMarginRightAttribute(0);

                Settings.SetHeaderStrCenterAttribute("");
                Settings.SetHeaderStrLeftAttribute("");
                Settings.SetHeaderStrRightAttribute("");
                Settings.SetFooterStrRightAttribute("");
                Settings.SetFooterStrLeftAttribute("");
                Settings.SetFooterStrCenterAttribute("");

                var printerSetup = Preferences.getPrintSetup();

                // Without a print setup, only the fixed values above are applied.
                if (printerSetup == null)
                {
                    Log.Error("Print setup object is null.");
                    return;
                }

                var savedPrinterName = Preferences.getPrintSetup().getPrinterName();

                // Falls back to the default printer when the saved name is empty or not installed.
                // For example, saved Label1 not installed with default Office selects Office; if
                // the default is empty too, the printer name already in the settings stays.
                if (string.IsNullOrEmpty(savedPrinterName) || !IsPrinterAvailable(savedPrinterName))
                {
                    savedPrinterName = Service.GetDefaultPrinterNameAttribute();
                }

                if (!string.IsNullOrEmpty(savedPrinterName))
                {
                    Settings.SetPrinterNameAttribute(savedPrinterName);
                }

                short paperData = (short)printerSetup.getPaperData();

                // A paper data value of 0 leaves the paper unchanged; any other value sets paper
                // size type 0 and selects that paper.
                if (paperData != 0)
                {
                    Settings.SetPaperSizeTypeAttribute(0);
                    Settings.SetPaperDataAttribute(paperData);
                }

                var margin = printerSetup.getMargin();

                if (margin != null)
                {
                    Settings.SetMarginBottomAttribute(margin.getBottom());
                    Settings.SetMarginTopAttribute(margin.getTop());
                    Settings.SetMarginLeftAttribute(margin.getLeft());
                    Settings.SetMarginRightAttribute(margin.getRight());
                }

                // Copies are taken from the setup on every call, with no range check here.
                Settings.SetNumCopiesAttribute(printerSetup.getCopies());
            }
            catch (Exception ex)
            {
                ex.Log("Failed to set saved settings for printing.");
            }
        }
    }
}
