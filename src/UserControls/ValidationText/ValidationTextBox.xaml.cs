/*
 * TextBox subclass with an IsValidBox flag, true by default and not read by the class itself, plus
 * a default style keyed to its own type instead of TextBox's.
 */
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.ValidationText
{
    public class ValidationTextBox : TextBox
    {
        public static readonly DependencyProperty IsValidBoxProperty =
            DependencyProperty.Register(nameof(IsValidBox), typeof(bool), typeof(ValidationTextBox), new PropertyMetadata(true));

        /// <summary>
        /// Without this override the control would take TextBox's default style.
        /// </summary>
        static ValidationTextBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ValidationTextBox),
                new FrameworkPropertyMetadata(typeof(ValidationTextBox)));
        }

        public bool IsValidBox
        {
            get => (bool)GetValue(IsValidBoxProperty);
            set => SetValue(IsValidBoxProperty, value);
        }
    }
}
