using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ReadyShipper.Model;

namespace ReadyShipper.Converter
{
    /// <summary>
    /// The estimated cost and delivery date the rates gave a ship type option (the first value)
    /// for one order, whose id is the parameter or, without one, the second value; empty when it
    /// has none. The other values only make the text be read again, e.g. when rate loading ends.
    /// </summary>
    public class EstimatedRateConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values.FirstOrDefault() is ShipTypeOption option)
                || !long.TryParse((parameter ?? values.ElementAtOrDefault(1))?.ToString(), out var orderId))
            {
                return string.Empty;
            }

            var cost = option.GetEstimatedShipCost(orderId);
            var deliveryDate = option.GetEstimatedDeliveryDate(orderId);
            return string.Join("  ", new[]
            {
                cost?.IsSet == true ? cost.ToString() : null,
                deliveryDate?.IsSet == true ? deliveryDate.ToString() : null
            }.Where(text => !string.IsNullOrEmpty(text)));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new[] { DependencyProperty.UnsetValue };
        }
    }
}
