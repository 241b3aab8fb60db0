using System;

namespace ReadyShipper.Utils.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Returns the input string with the first character converted to uppercase.
		/// </summary>
		public static string ToUpperFirstLetter(this string value)
		{
			if (value == null)
				return null;

			// Empty and one-character strings come back unchanged, so a single letter keeps its
			// case.
			if (value.Length <= 1)
				return value;

			// char.ToUpper uses the current culture.
			return char.ToUpper(value[0]).ToString() + value.Substring(1);
		}

		/// <summary>
		/// Returns the input string with the first character converted to lowercase.
		/// </summary>
		public static string ToLowerFirstLetter(this string value)
		{
			if (value == null)
				return null;

			if (value.Length <= 1)
				return value;

			// char.ToLower uses the current culture.
			return char.ToLower(value[0]).ToString() + value.Substring(1);
		}

		/// <summary>
		/// Returns is the input string containts another comparing in ordinal ignore case.
		/// </summary>
		public static bool ContainsIgnoreCase(this string value, string otherValue) => otherValue != null && value?.IndexOf(otherValue, StringComparison.OrdinalIgnoreCase) >= 0;
	}
}
