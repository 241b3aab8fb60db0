/*
 * Binds a control's issue property to an issue lookup that comes from the binding path of another
 * property on the same control. The path is split at its first dot into a parent object and a
 * field name. The field name goes into a "GetIssue|name" converter parameter, and it is returned
 * so the caller can match later change notifications against it. When a parent object exists and
 * is a PropertyNotifier, the caller's handler is also subscribed to its PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using ReadyShipper.Converter;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.UserControls.Primitives.Behaviors
{
    public static class HasIssueBehaviorHelper
    {
        /// <summary>
        /// Returns null and binds nothing when property has no binding. Example: a path of
        /// "Shipment.ShipDate" gives parentPath "Shipment" and propertyName "ShipDate"; "A.B.C"
        /// splits only at the first dot, giving "A" and "B.C".
        /// </summary>
        public static string SetIssueBindingForControl(FrameworkElement control, DependencyProperty property,
            DependencyProperty propertyToModify, PropertyChangedEventHandler propertyChangedEventHandler)
        {
            var bindingExpression = BindingOperations.GetBindingExpression(control, property);
            if (bindingExpression == null) return null;

            string fieldName = bindingExpression.ParentBinding.Path.Path;
            var propertyName = fieldName;
            string parentPath = null;

            if (fieldName.Contains("."))
            {
                propertyName = fieldName.Substring(fieldName.IndexOf(".", StringComparison.Ordinal) + 1);
                parentPath = fieldName.Substring(0, fieldName.IndexOf(".", StringComparison.Ordinal));
            }

            var b = new Binding
            {
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new MethodToValueConverter()
            };
            b.ConverterParameter = $"GetIssue|{propertyName}";

            if (!string.IsNullOrWhiteSpace(parentPath))
            {
                // With a parent, the new binding reads that parent object off the original
                // binding's data item, so the converter receives the parent and not the whole data
                // context.
                b.Source = bindingExpression.DataItem;
                b.Path = new PropertyPath(parentPath);

                //Listening issues changes
                var notifier = bindingExpression.DataItem?
                    .GetType().GetProperty(parentPath)?
                    .GetValue(bindingExpression.DataItem) as PropertyNotifier;
                // Only a parent that is a PropertyNotifier gets the handler; otherwise the issue
                // binding is still set but nothing triggers a manual refresh.
                if (notifier != null)
                    notifier.PropertyChanged += propertyChangedEventHandler;
            }
            else
            {
                // Without a dot the field sits directly on the data context, so the binding
                // follows the control's own DataContext and re-evaluates whenever that changes.
                b.Source = control;
                b.Path = new PropertyPath("DataContext");
            }

            BindingOperations.SetBinding(control, propertyToModify, b);

            return propertyName;
        }

        /// <summary>
        /// Builds the same binding as the no-parent case above, for callers that already know the
        /// field name; no change handler is attached here.
        /// </summary>
        public static void SetIssueBindingForControl(FrameworkElement control, string propertyName,
            DependencyProperty propertyToModify)
        {
            var b = new Binding
            {
                Source = control,
                Path = new PropertyPath("DataContext"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new MethodToValueConverter(),
                ConverterParameter = $"GetIssue|{propertyName}"
            };
            BindingOperations.SetBinding(control, propertyToModify, b);
        }
    }
}
