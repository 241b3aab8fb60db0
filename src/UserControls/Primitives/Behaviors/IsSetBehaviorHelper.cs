/*
 * Finds the binding path of a control property and derives a sibling path of the form
 * Is{Property}Set, splitting at the first '.' only. For example, "Address.City" becomes
 * "Address.IsCitySet" and "Weight" becomes "IsWeightSet". It then binds the target property one
 * way to that path through a BoolToFontWeightConverter. It does nothing when the property has no
 * binding.
 */
using System;
using System.Windows;
using System.Windows.Data;
using ReadyShipper.Converter;

namespace ReadyShipper.UserControls.Primitives.Behaviors
{
	public static class IsSetBehaviorHelper
	{
		public static void ApplyIsSetForControlProperty(
			DependencyObject control, DependencyProperty property,
			DependencyObject controlToModify, DependencyProperty propertyToModify)
		{
			BindingExpression bindingForProperty = BindingOperations.GetBindingExpression(control, property);
			if (bindingForProperty == null)
				return;

			string propertyPathToCheck = bindingForProperty.ParentBinding.Path.Path;

			string bindingValue;
			try
			{
				// With more than one dot, everything after the first dot counts as the property.
				// For example, "A.B.C" becomes "A.IsB.CSet".
				if (propertyPathToCheck.Contains("."))
				{
					string sourceBindingProperty = propertyPathToCheck.Substring(
						propertyPathToCheck.IndexOf(".", StringComparison.Ordinal) + 1);

					string sourceBindingPropertyIsSetProperty = $"Is{sourceBindingProperty}Set";
					string sourceBindingSource = propertyPathToCheck.Substring(0,
						propertyPathToCheck.IndexOf(".", StringComparison.Ordinal));

					bindingValue = $"{sourceBindingSource}.{sourceBindingPropertyIsSetProperty}";
				}
				else
				{
					bindingValue = $"Is{propertyPathToCheck}Set";
				}
			}
			catch (Exception e)
			{
				Log.Debug(e.Message);
				return;
			}

			// The source is the control's DataContext at the time of the call, or null when the
			// control is not a FrameworkElement.
			Binding binding = new Binding
			{
				Source = (control as FrameworkElement)?.DataContext,
				Path = new PropertyPath(bindingValue),
				Mode = BindingMode.OneWay,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
				Converter = new BoolToFontWeightConverter()
			};

			BindingOperations.SetBinding(controlToModify, propertyToModify, binding);
		}
	}
}
