/*
 * Turns any bound value into a Visibility that shows text only when it is not blank.
 * ConverterParameter picks the hidden state, and ProvideValue lets the class be used as a markup
 * extension in XAML.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace ReadyShipper.Converter
{
	/// <summary>
	/// Binding converter from string to visibility value
	/// </summary>
	public class StringToVisibilityConverter : MarkupExtension, IValueConverter
	{
		private StringToVisibilityConverter _converter;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// ToString is used, so non-string values count too, and a null value or
			// whitespace-only text counts as blank.
			var isValue = !string.IsNullOrWhiteSpace(value?.ToString());

			// A parameter such as "Hidden" gives Hidden for blank values; a parameter that does
			// not parse falls back to Collapsed below.
			if (parameter != null && Enum.TryParse(parameter.ToString(), out Visibility visibility))
			{
				return isValue ? Visibility.Visible : visibility;
			}
			//Use Collapsed as default
			return isValue ? Visibility.Visible : Visibility.Collapsed;			
		}

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The converter is created on the first call and reused on later calls to the same
			// extension instance.
			return _converter ?? (_converter = new StringToVisibilityConverter());
		}
	}
}
