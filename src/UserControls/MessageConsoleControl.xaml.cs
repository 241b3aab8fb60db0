/*
 * Shows an application log as scrolling rich text, one paragraph per entry: a gray date prefix
 * followed by the message, which is converted from HTML into WPF inlines. Hyperlinks in messages
 * send their navigation back to this control, which passes the link to a LinkHandler. The
 * constructor subscribes to that handler's events and either re-raises them as this control's own
 * events or opens the settings or import windows directly. Entry count is bounded by dropping the
 * oldest paragraph as new ones are added.
 */
using HTMLConverter;
using ReadyShipper.Annotations;
using ReadyShipper.Enumerators;
using ReadyShipper.LogsManager;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Main.MessageConsole;
using ReadyShipper.Windows.Import;
using ReadyShipper.Windows.Settings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

namespace ReadyShipper.UserControls
{
    public class MessageConsoleControl : RichTextBox
    {
        #region Fields
        /// <summary>
        /// Cap on kept entries; when entries are added only through AddLog, the count never stays
        /// above this value.
        /// </summary>
        public const int MAX_LINES = 1000;
        private LinkHandler _linkHandler = new LinkHandler();
        public event SettingsAddressLinkHandlingEventHandler SettingsAddressLinkHandling;
        public event InspectorAddressLinkHandlingEventHandler InspectorAddressLinkHandling;
        public event OrderLinkHandlingEventHandler OrderLinkHandling;
        public event InsureOrderLinkHandlingEventHandler InsureOrderLinkHandling;
        public event DateRangeLinkHandlingEvenHandler DateRangeLinkHandling;
        #endregion

        #region Initilization

        public MessageConsoleControl()
        {
            // Needed so hyperlinks inside the document respond to clicks instead of behaving as
            // plain editable content.
            IsDocumentEnabled = true;

            // Each forwarding handler re-raises with this control as sender, so subscribers see
            // the console rather than the internal LinkHandler; the null-conditional invoke skips
            // raising when nobody listens.
            this._linkHandler.SettingsAddressLinkHandling += (s, type, link) =>
            {
                this.SettingsAddressLinkHandling?.Invoke(this, type, link);
            };

            this._linkHandler.SettingsAccountLinkHandling += (s) =>
            {
                SettingsWindow.Instance.ActivateShipperAccountsTab();
                SettingsWindow.Instance.ShowDialog();
            };

            this._linkHandler.InspectorAddressLinkHandling += (s, type, trueId, link) =>
            {
                this.InspectorAddressLinkHandling?.Invoke(this, type, trueId, link);
            };

            this._linkHandler.OrderLinkHandling += (s, id) =>
            {
                this.OrderLinkHandling?.Invoke(this, id);
            };

            this._linkHandler.AutoImportLinkHandling += (sender) =>
            {
                ImportOrderWindow.Instance.Show(ImportMapWizardPages.AutoImportPage);
            };

            this._linkHandler.SettingsPackagingLinkHandling += (s) =>
            {
                SettingsWindow.Instance.ShowDialogAndGoToPackaging();
            };

            this._linkHandler.InsureOrderLinkHandling += (s, id) =>
            {
                this.InsureOrderLinkHandling?.Invoke(this, id);
            };

            this._linkHandler.DateRangeLinkHandling += (s, e) =>
            {
                this.DateRangeLinkHandling?.Invoke(this,e);
            };
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Blank links are ignored, and any exception from the handler is reported through
        /// UIDiagnostic instead of escaping into the hyperlink's navigation event.
        /// </summary>
        public void HandleLink(string navigateLink)
        {
            if (String.IsNullOrWhiteSpace(navigateLink)) return;

            try
            {
                this._linkHandler.HandleLink(navigateLink);
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error($"Error opening link in log. Reason is {ex.Message}");
            }
        }

        /// <summary>
        /// Converts an HTML fragment to XAML, parses it into a FlowDocument and returns the inlines
        /// of its first paragraph. Hyperlinks are wired to HandleLink; other inlines take the given
        /// color when one is supplied. If conversion or parsing throws, or the result has no
        /// paragraph, the whole text comes back as one plain Run in that color.
        /// </summary>
        public List<Inline> HtmlToInlines(String text, Brush color = null)
        {
            var list = new List<Inline>();

            try
            {
                var doc = XamlReader.Parse(HtmlToXamlConverter.ConvertHtmlToXaml(text, true)) as FlowDocument;
                var paragraph = doc.Blocks.First() as Paragraph;
                foreach (var run in paragraph.Inlines)
                {
                    if (run is Hyperlink hyperlink)
                    {
                        // The Tag holds this control because the navigation handler only receives
                        // the Hyperlink as sender and must find the console to route the link to.
                        hyperlink.Tag = this;

                        hyperlink.RequestNavigate += (s, e) =>
                        {
                            (((s as Hyperlink)?.Tag) as MessageConsoleControl)?.HandleLink(((Hyperlink)s).NavigateUri.ToString());
                        };
                    }
                    else if(color != null)
                    {
                        run.Foreground = color;
                    }

                    list.Add(run);
                }
            }
            catch
            {
                list.Add(new Run() { Text = text, Foreground = color });
            }

            return list;
        }

        #endregion
        #region Public Methods
        public void AddErrorLog(string message)
        {
            AddLog(message, textColor: Brushes.Red);
        }

        public void AddLog(LogMessage logMessage)
        {
            AddLog(logMessage.Message, logMessage.Date, logMessage.TextColor);
        }

        public void AddLog(string message, string date = null, Brush textColor = null)
        {
            var paragraph = new Paragraph();

            if (date == null)
            {
                // The invariant culture's short date pattern gives month/day/year regardless of
                // the user's locale.
                date = DateTime.Now.ToString("d", CultureInfo.InvariantCulture);
            }

            var dateRun = new Run()
            {
                Foreground = Brushes.Gray,
                FontWeight = FontWeights.Light,
                Text = "[" + date + "] • "
            };

            paragraph.Inlines.Add(dateRun );

            var textRuns = HtmlToInlines(message, textColor);
            paragraph.Inlines.AddRange(textRuns);

            // The new paragraph is added before trimming, so the count briefly reaches MAX_LINES +
            // 1, that is 1001, and then falls back to 1000.
            Document.Blocks.Add(paragraph);

            if (Document.Blocks.Count > MAX_LINES)
            {
                Document.Blocks.Remove(Document.Blocks.FirstBlock);
            }
            ScrollToEnd();

            Log.Info("Application log {0}", message);
        }

        /// <summary>
        /// Runs AddLog synchronously on the control's UI thread, so a caller on a worker thread
        /// waits until the entry is added.
        /// </summary>
        public void AddLogWithDispatcher(string message, string date = null, Brush textColor = null)
        {
            Dispatcher.Invoke(() => { this.AddLog(message, date, textColor); });
        }

        /// <summary>
        /// Adds the message as a red error entry on the UI thread, waiting for it to finish.
        /// </summary>
        public void AddErrorLogWithDispatcher(string message, string date = null, Brush textColor = null)
        {
            Dispatcher.Invoke(() => { this.AddErrorLog(message); });
        }
        public void Clear()
        {
            Document.Blocks.Clear();
        }
        #endregion
    }
}
