using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.ViewModels.Inspector;

namespace ReadyShipper.Converter
{
    public class DBLongToDateTimeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var nativeDBLong = value as NativeDBLong;
			// Any value that is not a NativeDBLong, or is not set, displays as null.
			if (nativeDBLong == null || !nativeDBLong.IsSet)
			{
				return null;
			}
			    
			// The stored long is passed to the Joda DateTime constructor as milliseconds since the
			// epoch.
			return new org.joda.time.DateTime(nativeDBLong.AsLong(0)).ToNativeDateTime();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is DateTime)
			{
				return new NativeDBLong((DateTime)value);
			}
			// Anything that is not a DateTime writes back a NativeDBLong built by the
			// parameterless constructor.
			return new NativeDBLong();
		}
	}

	/// <summary>
	/// Gives a text as the NativeDBString that list items hold, e.g. to select the ship type
	/// option whose Name is the orders' ship type, and writes a chosen value back as text. A
	/// cleared selection writes nothing.
	/// </summary>
    public class StringToDBStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return new NativeDBString(value as string);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value?.ToString() ?? Binding.DoNothing;
		}
	}

    public class DBMoneyToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var nativeDBMoney = value as NativeDBMoney;
			if (nativeDBMoney != null && nativeDBMoney.IsSet)
			{
				return nativeDBMoney.ToString();
			}

			return "";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be a string, otherwise the cast throws InvalidCastException.
			return new NativeDBMoney(com.nortetor.cordage.util.dbtypes.DBMoney.of((string)value));
		}

	}

	/// <summary>
	/// This converter is used for displaying weight according to user settings.
	/// </summary>
	public class DBWeightToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var nativeDBWeight = value as NativeDBWeight;
			if (nativeDBWeight != null && nativeDBWeight.IsSet)
			{
                var unit = Settings7.Instance.WeightUnits;
                // The result is the number in the user's unit with the products decimal places,
                // followed by a space and the unit abbreviation.
                return nativeDBWeight.CordageValue.toStringWithDecimals(unit, InspectorViewModel.Products.DecimalPlace) + " " + unit.getAbbreviation();
			}

			return "";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			
			// Text is parsed in the currently selected unit, so changing that setting changes how
			// the same text is read.
			return new NativeDBWeight(com.nortetor.cordage.util.dbtypes.DBWeight.parse((string)value, Settings7.Instance.WeightUnits));
		}

	}
}
