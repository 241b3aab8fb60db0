/*
 * Converts colors between the System.Drawing and WPF color types, one channel at a time.
 */
using System.Windows.Media;

namespace ReadyShipper.Utils.Extensions
{
	public static class ColorExtensions
	{
		/// <summary>
		/// Copies all four channels, alpha included.
		/// </summary>
		public static Color ToWindowsMediaColor(this System.Drawing.Color color)
		{
			return Color.FromArgb(color.A, color.R, color.G, color.B);
		}
		
		/// <summary>
		/// The reverse conversion also keeps alpha, so a round trip returns the same four channel
		/// values.
		/// </summary>
		public static System.Drawing.Color ToDrawingColor(this System.Windows.Media.Color color)
		{
			return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
	}
}
