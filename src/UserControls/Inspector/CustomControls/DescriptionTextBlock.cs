/*
 * Read-only TextBox that exposes a Description string, defaulting to empty, and uses its own theme
 * style through the default style key, so text can be shown and selected but not edited.
 */
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.UserControls.Primitives;

namespace ReadyShipper.UserControls.Inspector.CustomControls
{
    public class DescriptionTextBlock : TextBox, IHasDescription
    {

        public static readonly DependencyProperty DescriptionProperty;

        public string Description
        {
            get { return (string)this.GetValue(DescriptionProperty); }
            set { this.SetValue(DescriptionProperty, value); }
        }

        static DescriptionTextBlock()
        {
            DescriptionProperty =
                DependencyProperty.Register("Description",
                typeof(string),
                typeof(DescriptionTextBlock),
                new PropertyMetadata(string.Empty)
            );

            // Without this override the control would take the plain TextBox style instead of the
            // style defined for this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DescriptionTextBlock), new FrameworkPropertyMetadata(typeof(DescriptionTextBlock)));

        }

        public DescriptionTextBlock()
        {
            // Set in the constructor, so every instance starts read-only, though a style or
            // binding can still change it.
            this.IsReadOnly = true;
        }
    }

}
