/*
 * Turns a System.Drawing bitmap into a frozen WPF BitmapImage by encoding it as PNG in memory and
 * decoding it again.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace ReadyShipper.Utils.Extensions
{
	public static class BitmapExtensions
	{
		public static BitmapImage ToBitmapImage(this Bitmap bitmap)
		{
			using (MemoryStream memory = new())
			{
				bitmap.Save(memory, ImageFormat.Png);

				// Save leaves the stream positioned at its end, so it is rewound before decoding.
				memory.Position = 0;
				BitmapImage bitmapImage = new();
				bitmapImage.BeginInit();
				bitmapImage.StreamSource = memory;
				// OnLoad reads all the data during EndInit, so the stream can be disposed when the
				// using block ends.
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				bitmapImage.EndInit();
				// Freezing makes the image read-only and usable from threads other than the one
				// that created it.
				bitmapImage.Freeze();

				return bitmapImage;
			}
		}
	}
}
