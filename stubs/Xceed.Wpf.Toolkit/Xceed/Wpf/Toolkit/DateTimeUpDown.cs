// Stand-in for Xceed.Wpf.Toolkit: an up-down control whose Value is a date and time, shown in the
// current culture's format.
using System;
using System.Globalization;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    public class DateTimeUpDown : UpDownBase<DateTime?>
    {
        protected override bool TryConvertTextToValue(string text, out DateTime? value)
        {
            value = null;
            if (string.IsNullOrWhiteSpace(text))
                return true;

            if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var parsed))
                return false;

            value = parsed;
            return true;
        }

        protected override string ConvertValueToText()
        {
            return Value?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}
