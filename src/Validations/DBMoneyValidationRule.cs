/*
 * WPF validation rule that accepts a string only if DBMoney.of parses it without throwing. Any
 * exception turns into an error that shows the expected money format.
 */
using com.nortetor.cordage.util.dbtypes;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace ReadyShipper.Validations
{
    public class DBMoneyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Non-string values, null included, skip the parse and always pass.
            if (value is string)
            {
                try
                {
                    DBMoney.of((string)value);
                }
                catch (Exception)
                {
                    return new ValidationResult(false, $"Invalid value. Use a format like '40 USD'.");
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
