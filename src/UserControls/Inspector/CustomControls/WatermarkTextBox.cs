/*
 * TextBox with a Watermark string property, defaulting to empty, and its own default style key.
 * The property has no change callback, so any display of the watermark depends on the theme style
 * bound to it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.CustomControls
{
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty;

        static WatermarkTextBox()
        {
            WatermarkProperty =
                DependencyProperty.Register("Watermark",
                typeof(string),
                typeof(WatermarkTextBox),
                new PropertyMetadata(string.Empty)
            );

            // Points the control at the theme style keyed by this type instead of the TextBox
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WatermarkTextBox),
                new FrameworkPropertyMetadata(typeof(WatermarkTextBox)));
        }

        public string Watermark
        {
            get { return (string)this.GetValue(WatermarkProperty); }
            set { this.SetValue(WatermarkProperty, value); }
        }
    }
}
