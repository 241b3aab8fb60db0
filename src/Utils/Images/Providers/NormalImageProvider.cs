/*
 * Looks up images directly in the application resources, returning null when there is no current
 * application, no matching resource, or a resource that is not a BitmapImage.
 */
using ReadyShipper.Constants;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ReadyShipper.Utils.Images.Providers
{
	public sealed class NormalImageProvider : IImageProvider
	{
		public BitmapImage GetImage(ImageKey key)
		{
			return Application.Current?.TryFindResource(key) as BitmapImage;
		}

		public BitmapImage GetImage(string name)
		{
			return Application.Current?.TryFindResource(name) as BitmapImage;
		}
	}
}
