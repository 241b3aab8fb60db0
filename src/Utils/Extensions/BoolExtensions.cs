/*
 * Converts a bool to display text or to a WPF visibility value.
 */
using System.Windows;

namespace ReadyShipper.Utils.Extensions
{
	public static class BoolExtensions
	{
		public static string ToYesNoString(this bool value) => value ? "Yes" : "No";

		/// <summary>
		/// False maps to Hidden rather than Collapsed, so the element keeps its space in the
		/// layout.
		/// </summary>
		public static Visibility ToVisibility(this bool value) => value ? Visibility.Visible : Visibility.Hidden;
	}
}
