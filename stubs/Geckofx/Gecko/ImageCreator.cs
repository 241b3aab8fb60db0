// Stand-in for GeckoFX: draws a browser's page into an image. With no rendering engine there is
// no page to draw, so it fails with NS_ERROR_NOT_IMPLEMENTED.
using System.Runtime.InteropServices;

namespace Gecko
{
    public class ImageCreator
    {
        public ImageCreator(GeckoWebBrowser browser)
        {
        }

        public byte[] CanvasGetPngImage(uint width, uint height)
        {
            throw new COMException(GeckoErrors.Messages[GeckoErrors.NS_ERROR_NOT_IMPLEMENTED],
                GeckoErrors.NS_ERROR_NOT_IMPLEMENTED);
        }
    }
}
