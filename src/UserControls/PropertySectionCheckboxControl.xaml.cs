/*
 * A DockPanel-based control exposing two bindable dependency properties: Property, a string that
 * defaults to empty, and Value, a bool that defaults to false. The CLR wrappers only forward to
 * GetValue and SetValue, so bindings and code see the same stored value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls
{
    public partial class PropertySectionCheckboxControl : DockPanel
    {
        /// <summary>
        /// Registered as dependency properties so XAML bindings, styles and triggers can set them.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(bool), typeof(PropertySectionCheckboxControl), new PropertyMetadata(false));

        public static readonly DependencyProperty PropertyProperty =
            DependencyProperty.Register("Property", typeof(string), typeof(PropertySectionCheckboxControl), new PropertyMetadata(""));

        public string Property
        {
            get { return (string)GetValue(PropertyProperty); }
            set { SetValue(PropertyProperty, value); }
        }

        public bool Value
        {
            get { return (bool)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public PropertySectionCheckboxControl()
        {
            InitializeComponent();
        }
    }
}
