/*
 * Shows an element only when the bound value's text contains at least one digit. A single
 * converter kept in a static field serves every XAML use.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ReadyShipper.Converter
{
	/// <summary>
	///     Convert total weight string to Visibility
	/// </summary>
	public class TotalWeightToVisibilityConverter : MarkupExtension, IValueConverter
	{
		private static TotalWeightToVisibilityConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			//Handle Nulls
			var stringValue = value?.ToString();
			if (string.IsNullOrEmpty(stringValue))
			{
				return Visibility.Collapsed;
			}
			
			// Only whether a digit run exists matters: "0 lb" gives "0" and stays Visible, while
			// "lb" gives an empty match and collapses.
			var number = Regex.Match(stringValue, @"\d+").Value;
			
			return number.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
		}

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The static field is shared by all extension instances, so every markup use gets the
			// same converter object.
			return _converter ?? (_converter = new TotalWeightToVisibilityConverter());
		}
	}
}
