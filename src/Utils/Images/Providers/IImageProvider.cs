/*
 * Returns a BitmapImage looked up either by an ImageKey or by a name.
 */
using ReadyShipper.Constants;
using System.Windows.Media.Imaging;

namespace ReadyShipper.Utils.Images.Providers
{
    public interface IImageProvider
    {
        BitmapImage GetImage(ImageKey key);
        BitmapImage GetImage(string name);
    }
}
