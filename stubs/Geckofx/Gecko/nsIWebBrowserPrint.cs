// Stand-in for GeckoFX: the XPCOM interface that prints the page of a DOM window.
namespace Gecko
{
    public interface nsIWebBrowserPrint
    {
        void Print(nsIPrintSettings aThePrintSettings, nsIWebProgressListener aWPListener);
    }
}
