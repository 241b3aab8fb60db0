/*
 * Code-behind for a DockPanel-based control whose behavior lives in its XAML; it only declares
 * four bindable dependency properties, Property, Text, Values and SelectedValue, for that markup
 * to bind.
 */
using ReadyShipper.Utils;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ReadyShipper.UserControls
{
    /// <summary>
    /// Interaction logic for PropertySectionComboControl.xaml
    /// </summary>
    public partial class PropertySectionComboControl : DockPanel
    {

        public string Property
        {
            // The wrappers only call GetValue and SetValue, since XAML bindings use the registered
            // property directly and skip them.
            get { return (string)GetValue(PropertyProperty); }
            set { SetValue(PropertyProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Change notification comes only from assigning a new list; adding to or removing from the
        /// current List does not raise a property change.
        /// </summary>
        public List<string> Values
        {
            get { return (List<string>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        // Using a DependencyProperty as the backing store for SelectedValue.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof(object), typeof(PropertySectionComboControl), new PropertyMetadata(null));

        public static readonly DependencyProperty ValuesProperty =
           DependencyProperty.Register("Values", typeof(List<string>),typeof(PropertySectionComboControl), new PropertyMetadata(null));

        /// <summary>
        /// Property and Text default to an empty string, while Values and SelectedValue default to
        /// null.
        /// </summary>
        public static readonly DependencyProperty PropertyProperty =
          DependencyProperty.Register("Property", typeof(string), typeof(PropertySectionComboControl), new PropertyMetadata(""));

        public static readonly DependencyProperty TextProperty =
           DependencyProperty.Register("Text", typeof(string), typeof(PropertySectionComboControl), new PropertyMetadata(""));


        public PropertySectionComboControl()
        {
            InitializeComponent();
        }
    }
}
