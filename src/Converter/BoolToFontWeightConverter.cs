using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ReadyShipper.Converter
{
    /// <summary>
    /// True gives bold, anything else normal weight. Used to show set fields in bold.
    /// </summary>
    public class BoolToFontWeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isSet && isSet ? FontWeights.Bold : FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is FontWeight weight && weight == FontWeights.Bold;
        }
    }
}
