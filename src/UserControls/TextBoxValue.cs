/*
 * A TextBox that shows its own text as a tooltip, runs shared focus and key handling from
 * TextBoxHelpers, and by default grows its height to fit its text. Two flags opt out:
 * DoNotChangeAlign restores the alignment the focus helper may change, and DoNotChangeHeight, read
 * when the control loads, skips height adjustment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ReadyShipper.UserControls
{
    class TextBoxValue: TextBox
    {
        public static readonly DependencyProperty DoNotChangeAlignProperty = DependencyProperty.Register("DoNotChangeAlign", typeof(Boolean), typeof(TextBoxValue), new PropertyMetadata(false));

        public static readonly DependencyProperty DoNotChangeHeightProperty = DependencyProperty.Register("DoNotChangeHeight", typeof(Boolean), typeof(TextBoxValue), new PropertyMetadata(false));

        public Boolean DoNotChangeAlign
        {
            get { return (bool)GetValue(DoNotChangeAlignProperty); }
            set { SetValue(DoNotChangeAlignProperty, value); }
        }    
        
        public Boolean DoNotChangeHeight
        {
            get { return (bool)GetValue(DoNotChangeHeightProperty); }
            set { SetValue(DoNotChangeHeightProperty, value); }
        }
        public TextBoxValue()
        {
            LostFocus += TextBoxValue_LostFocus;
            // One handler serves both focus gain and loss, since TextBoxHelpers.OnLostOrGotFocus
            // is given either event.
            GotFocus += TextBoxValue_LostFocus;
            KeyDown += TextBoxHelpers.OnKeyDown;
            // A self-relative binding keeps the tooltip equal to the current Text.
            SetBinding(TextBox.ToolTipProperty, new Binding(nameof(TextBox.Text))
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            // The flag is read on Loaded rather than in the constructor because XAML-set property
            // values are applied after construction; changing it after loading does not add or
            // remove the TextChanged subscription.
            this.Loaded += (o,e) =>
            {
                if (!DoNotChangeHeight)
                {
                    this.TextChanged += TextBoxValue_TextChanged;
                    TextBoxHelpers.AdjustHeightToText(this);
                }
            };
        }

        private void TextBoxValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBoxHelpers.AdjustHeightToText(this);
        }

        private void TextBoxValue_LostFocus(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            // Saved before the helper runs so it can be put back when DoNotChangeAlign is true.
            var initialAlign = textbox.TextAlignment;
            TextBoxHelpers.OnLostOrGotFocus(sender, e);
            if (DoNotChangeAlign)
            {
                textbox.TextAlignment = initialAlign;
            }
        }
    }
}
