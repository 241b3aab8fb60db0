// Stand-in for GeckoFX: the printing side of a DOM window. With no rendering engine there is
// nothing to print, so printing fails with NS_ERROR_NOT_IMPLEMENTED.
using System.Runtime.InteropServices;

namespace Gecko
{
    internal sealed class WebBrowserPrint : nsIWebBrowserPrint
    {
        public void Print(nsIPrintSettings aThePrintSettings, nsIWebProgressListener aWPListener)
        {
            throw new COMException(GeckoErrors.Messages[GeckoErrors.NS_ERROR_NOT_IMPLEMENTED],
                GeckoErrors.NS_ERROR_NOT_IMPLEMENTED);
        }
    }
}
