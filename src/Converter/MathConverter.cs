using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace ReadyShipper.Converter
{
    public class MathConverter : MarkupExtension, IValueConverter
    {
        private static readonly char[] _allOperators = { '+', '-', '*', '/', '%', '(', ')' };
        private static readonly List<string> _grouping = new List<string> { @"(", @")" };
        private static readonly List<string> _operators = new List<string> { @"+", @"-", @"*", @"/", @"%" };
        private static MathConverter _converter;
        private string _mathEquation;
        private List<double> _numbers;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The text is lowercased and spaces removed before "@value" is replaced, so the
            // placeholder is matched in any case. A null value removes the placeholder.
            _mathEquation = ((parameter as string) ?? string.Empty).ToLower()
                .Replace(" ", "")
                .Replace("@value", value?.ToString());
            // Every number is parsed up front. EvaluateMathString then folds this list in place
            // until one element, the result, is left.
            _numbers = new List<double>();
            foreach (
                string str in _mathEquation.Split(_allOperators).Where(el => !string.IsNullOrEmpty(el)))
            {
                double number;
                if (!double.TryParse(str, out number))
                {
                    // Anything between operators that does not parse as a double is rejected here,
                    // before any arithmetic runs.
                    throw new InvalidCastException("Some non-numeric, operator, or grouping character found in string");
                }
                _numbers.Add(number);
            }
            // Evaluation is strictly left to right, with no operator precedence. Only parentheses
            // change the order: with value 3, "(@value-1)*4+2" gives 10.
            EvaluateMathString(0);
            // The static fields on line 18 hold one shared instance, and this state lives in
            // instance fields, so each call overwrites the previous call's equation and numbers.
            return _numbers[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// _numbers[index] accumulates the running result. Each operator folds _numbers[index + 1]
        /// into it and removes that element, so the next operand always sits at index + 1.
        /// </summary>
        private void EvaluateMathString(int index)
        {
            string token = GetNextToken(_mathEquation);
            while (token != string.Empty)
            {
                _mathEquation = _mathEquation.Remove(0, token.Length);
                if (_grouping.Contains(token))
                {
                    if (token != "(")
                        return; // We've reached a closing grouping character, exit recursion
                    // After the group returns, its value is in _numbers[index], and the closing
                    // ")" has already been removed from the equation.
                    EvaluateMathString(index); // Handle inner grouping via recursion
                }
                if (_operators.Contains(token))
                {
                    string nextToken = GetNextToken(_mathEquation);
                    if (nextToken == "(")
                    {
                        // The parenthesised group is reduced into _numbers[index + 1] first, so
                        // the operator below can combine it like a plain number.
                        _mathEquation = _mathEquation.Remove(0, nextToken.Length);
                        EvaluateMathString(index + 1);
                    }
                    // Check to make sure our next token is the expected number, and present in our _numbers list
                    if (_numbers.Count <= index + 1 || (nextToken != "(" && double.Parse(nextToken) != _numbers[index + 1]))
                    {
                        throw new FormatException("Next token is not the expected number");
                    }
                    switch (token)
                    {
                        case "+":
                            _numbers[index] += _numbers[index + 1];
                            break;
                        case "-":
                            _numbers[index] -= _numbers[index + 1];
                            break;
                        case "*":
                            _numbers[index] *= _numbers[index + 1];
                            break;
                        case "/":
                            _numbers[index] /= _numbers[index + 1];
                            break;
                        case "%":
                            _numbers[index] %= _numbers[index + 1];
                            break;
                    }
                    _numbers.RemoveAt(index + 1);
                }
                token = GetNextToken(_mathEquation);
            }
        }

        /// <summary>
        /// Returns a whole number, or a single operator or parenthesis character. It never returns
        /// both together. It returns empty only at the end of the string.
        /// </summary>
        private string GetNextToken(string mathEquation)
        {
            if (mathEquation == string.Empty)
            {
                return string.Empty;
            }
            string response = "";
            foreach (char c in mathEquation)
            {
                if (_allOperators.Contains(c))
                {
                    // If response isn't just an empty string, it must be a number we we should return it.
                    // If this is an operator character, and response is an empty string, we return it here.
                    return response == "" ? c.ToString() : response;
                }
                response += c.ToString();
            }
            // This should only occur when we are at the end of our equation meaning the 
            // last token will be a number and should be sent back before returning an 
            // empty string further down.
            return response;
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // XAML can use the converter as a markup extension without a resource entry, and every
            // use shares this one lazily created instance.
            return _converter ?? (_converter = new MathConverter());
        }
    }
}
