/*
 * ListBox with one extra boolean dependency property, IsSharedSelected, which starts false and is
 * not read by the class itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.SharedList
{
    public class SharedListBox : ListBox
    {
        /// <summary>
        /// Registered without a change callback, so setting it only stores the value.
        /// </summary>
        public static readonly DependencyProperty IsSharedSelectedProperty =
            DependencyProperty.Register(nameof(IsSharedSelected), typeof(bool), typeof(SharedListBox), new PropertyMetadata(false));

        public bool IsSharedSelected
        {
            get => (bool)GetValue(IsSharedSelectedProperty);
            set => SetValue(IsSharedSelectedProperty, value);
        }
    }
}
