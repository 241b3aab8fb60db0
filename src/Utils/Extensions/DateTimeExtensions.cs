/*
 * Formats dates as strings, using either patterns from the current UI culture or fixed invariant
 * layouts.
 */
using System;
using System.Globalization;

namespace ReadyShipper.Utils.Extensions
{
	public static class DateTimeExtensions
	{
		public static string ToDateString(this DateTime? value)
		{
			// The pattern comes from the current UI culture, not the current culture, so output
			// follows the display language.
			var format = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;

			// A null value gives an empty string instead of null.
			return value?.ToString(format) ?? "";
		}

		public static string ToFullDateTimeString(this DateTime? value)
		{
			var format = CultureInfo.CurrentUICulture.DateTimeFormat.FullDateTimePattern;

			return value?.ToString(format) ?? "";
		}

		public static string ToFullDateTimeString(this DateTime value)
		{
			var format = CultureInfo.CurrentUICulture.DateTimeFormat.FullDateTimePattern;
			return value.ToString(format);
		}

		public static string ToSortableDateTimeString(this DateTime value)
		{
			var format = CultureInfo.CurrentUICulture.DateTimeFormat.SortableDateTimePattern;
			return value.ToString(format);
		}

		public static string ToISO8601String(this DateTime value)
		{
			// Z is written as a literal character after the seconds, and the value is formatted as
			// it stands.
			return value.ToString("yyyy-MM-dd'T'HH:mm:ssZ");
		}

		public static string ToYYYYMMDDString(this DateTime value)
		{
			// Gives eight digits, year then month then day, with no separators.
			return value.ToString("yyyyMMdd");
		}
	}
}
