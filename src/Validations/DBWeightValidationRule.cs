/*
 * WPF validation rule that tries to parse a string as a weight in the unit from
 * Settings7.Instance.WeightUnits. If parsing throws, it returns an error with a format hint.
 */
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Cordage.Settings;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace ReadyShipper.Validations
{
    public class DBWeightValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value is string)
            {
                try
                {
                    // The unit setting is read on every validation, so a changed setting applies
                    // to the next check without recreating the rule.
                    DBWeight.parse((string)value, Settings7.Instance.WeightUnits);               
                }
                catch (Exception)
                {
                    return new ValidationResult(false, $"Invalid value. Use a format like '1 LBS.'");
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
