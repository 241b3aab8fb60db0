/*
 * Validation rule that, given a BindingExpression, reads its current value through Binder and
 * fails when that is null, empty or not a string; any other input passes.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace ReadyShipper.Windows
{
    public class SkuMustBePresentValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value is BindingExpression bindingExpression)
            {
                var actualValue = Binder.GetValue(bindingExpression) as string;
                if (string.IsNullOrEmpty(actualValue))
                    return new ValidationResult(false, "SKU is required.");
            }
            return new ValidationResult(true, null);
        }
    }
}
