/*
 * Picks an image provider once, from the system DPI, and routes every image lookup through it.
 * Screens with more than 96 DPI use the high-DPI provider, and all others use the normal one. A
 * markup extension lets XAML fetch images by name through the same provider.
 */
using System;
using System.Windows.Markup;
using System.Windows;
using System.Windows.Media.Imaging;
using ReadyShipper.Utils.Images.Providers;
using ReadyShipper.Constants;

namespace ReadyShipper.Utils.Images
{
	public static class ImageProvider
	{
		private static readonly IImageProvider _provider;

		static ImageProvider()
		{
			// The static constructor runs once, so the provider chosen at startup is used for the
			// rest of the process.
			_provider = ResolveImageProviderByDpi();
		}

		public static BitmapImage GetImage(ImageKey key)
		{
			return _provider.GetImage(key);
		}

		[Obsolete("Out of date. Please use GetImage(ImageKey key) instead of ")]
		public static BitmapImage GetImage(string name)
		{
			return _provider.GetImage(name);
		}

		private static IImageProvider ResolveImageProviderByDpi()
		{
			var dpiX = WpfScreen.GetDpiXYOfSystem().Item1;
			var dpiY = WpfScreen.GetDpiXYOfSystem().Item1;

			// Both values must be above 96, so a value of exactly 96 gets the normal provider.
			return dpiX > 96 && dpiY > 96
				? new HiDpiImageProvider()
				: new NormalImageProvider();
		}
	}

	[Obsolete("Out of date. Please use ImageProvider instead of ")]
	public class ResolutionImageProviderExtension : MarkupExtension
	{
		public string Name
		{
			get; set;
		}

		/// <summary>
		/// Looks the image up by the string Name, through the shared provider.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return ImageProvider.GetImage(Name);
		}
	}
}
