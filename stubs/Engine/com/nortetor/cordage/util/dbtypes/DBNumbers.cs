// Stand-in for the shipping engine (com.nortetor.*): number parsing, rounding and formatting shared by the DB value types.
using System;
using System.Globalization;

namespace com.nortetor.cordage.util.dbtypes
{
    internal static class DBNumbers
    {
        /// <summary>Reads a plain number (invariant culture, dot as decimal point); anything else throws NumberFormatException.</summary>
        public static decimal Parse(string text)
        {
            if (text == null || !decimal.TryParse(text.Trim(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var value))
            {
                throw new java.lang.NumberFormatException("Not a number: \"" + text + "\"");
            }
            return value;
        }

        /// <summary>Java's HALF_UP rounding to the given number of decimals.</summary>
        public static decimal Round(decimal value, int decimals) => Math.Round(value, decimals, MidpointRounding.AwayFromZero);

        public static string Format(decimal value) => value.ToString(CultureInfo.InvariantCulture);

        public static string Format(decimal value, int decimals) => Round(value, decimals).ToString("F" + decimals, CultureInfo.InvariantCulture);

        /// <summary>The value without trailing zeros after the decimal point.</summary>
        public static string FormatTrimmed(decimal value) => value.ToString("0.############################", CultureInfo.InvariantCulture);

        public static java.math.BigDecimal ToBig(decimal value) => new java.math.BigDecimal(Format(value));

        public static decimal FromBig(java.math.BigDecimal value) => decimal.Parse(value.toString(), NumberStyles.Float, CultureInfo.InvariantCulture);

        /// <summary>Splits "1.5 lbs" into the number and the trimmed rest ("lbs"); the rest is empty when there is none.</summary>
        public static decimal SplitNumberAndUnit(string text, out string unit)
        {
            var trimmed = text.Trim();
            var end = 0;
            while (end < trimmed.Length && (char.IsDigit(trimmed[end]) || trimmed[end] == '.' || ((trimmed[end] == '-' || trimmed[end] == '+') && end == 0)))
            {
                end++;
            }
            unit = trimmed.Substring(end).Trim();
            return Parse(trimmed.Substring(0, end));
        }
    }
}
