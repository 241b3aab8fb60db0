/*
 * Prefers a resource marked with a HiDpi suffix and falls back to the plain resource.
 */
using ReadyShipper.Constants;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ReadyShipper.Utils.Images.Providers
{
	public sealed class HiDpiImageProvider : IImageProvider
	{
		public BitmapImage GetImage(ImageKey key)
		{
			// Looks for an enum member named after the key with a HiDpi suffix. For example, a key
			// Foo maps to FooHiDpi if that member exists. If it does exist, the plain key is not
			// tried, even when this lookup returns null.
			var isExistPrefixedImage = Enum.TryParse($"{key}HiDpi", out ImageKey hidpiKey);

			if (isExistPrefixedImage)
				return Application.Current?.TryFindResource(hidpiKey) as BitmapImage;
			else
				return Application.Current?.TryFindResource(key) as BitmapImage;
		}

		public BitmapImage GetImage(string name)
		{
			var image = Application.Current?.TryFindResource($"{name}HiDpi") as BitmapImage;

			// Falls back to the plain name when the HiDpi resource is missing or is not a
			// BitmapImage.
			if (image == null)
				image = Application.Current?.TryFindResource(name) as BitmapImage;

			return image;
		}
	}
}
