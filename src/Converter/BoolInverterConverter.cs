/*
 * A WPF binding converter that negates bool values, using the same inversion for Convert and
 * ConvertBack so a two-way binding round-trips.
 */
using System;
using System.Windows.Data;

namespace ReadyShipper.Converter
{
    public class BoolInverterConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return InvertBool(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return InvertBool(value);
        }

        #endregion

        #region Utilities

        private object InvertBool(object value)
        {
            if (value is bool boolean)
                return !boolean;
            // Anything that is not a bool, null included, comes back unchanged rather than
            // throwing.
            return value;
        }

        #endregion
    }
}
