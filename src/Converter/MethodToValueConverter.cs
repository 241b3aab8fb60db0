using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace ReadyShipper.Converter
{
    /// <summary>
    /// Calls a method of the bound object and gives its result. The parameter names the method
    /// and its string arguments, separated by '|': "GetIssue|Weight" calls GetIssue("Weight").
    /// A null value, or one without such a method, gives null.
    /// </summary>
    public class MethodToValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parts = (parameter as string)?.Split('|');
            if (value == null || parts == null || string.IsNullOrWhiteSpace(parts[0]))
            {
                return null;
            }

            var arguments = parts.Skip(1).ToArray();
            var argumentTypes = arguments.Select(_ => typeof(string)).ToArray();
            // Methods of interfaces the object implements explicitly are found on the interface.
            var method = value.GetType().GetMethod(parts[0], argumentTypes) ??
                         value.GetType().GetInterfaces()
                             .Select(type => type.GetMethod(parts[0], argumentTypes))
                             .FirstOrDefault(found => found != null);

            return method?.Invoke(value, arguments.Cast<object>().ToArray());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
