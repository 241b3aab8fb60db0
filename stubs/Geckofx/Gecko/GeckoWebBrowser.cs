// Stand-in for GeckoFX: the browser control (a Windows Forms control). It renders nothing: a
// navigation raises Navigating and, unless cancelled, DocumentCompleted.
using System;
using System.Windows.Forms;
using Gecko.Events;

namespace Gecko
{
    public class GeckoWebBrowser : Control
    {
        private GeckoWindow _window;

        public event EventHandler<GeckoCreateWindowEventArgs> CreateWindow;

        public event EventHandler<GeckoNavigatingEventArgs> Navigating;

        public event EventHandler<GeckoDocumentCompletedEventArgs> DocumentCompleted;

        public bool NoDefaultContextMenu { get; set; }

        public GeckoWindow Window => _window ?? (_window = new GeckoWindow(new WebBrowserPrint()));

        public void Navigate(string url)
        {
            var args = new GeckoNavigatingEventArgs(Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out var uri) ? uri : null);
            Navigating?.Invoke(this, args);
            if (args.Cancel)
                return;

            DocumentCompleted?.Invoke(this, new GeckoDocumentCompletedEventArgs());
        }

        public void LoadHtml(string html)
        {
            // The html argument is ignored and nothing is loaded, unlike GeckoFX, which renders it
            // before raising DocumentCompleted.
            DocumentCompleted?.Invoke(this, new GeckoDocumentCompletedEventArgs());
        }
    }
}
