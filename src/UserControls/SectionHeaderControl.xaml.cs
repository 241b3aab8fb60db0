/*
 * A header control exposing Header and Icon as dependency properties, with defaults of an empty
 * string and null. It also offers a static TwoLinesName string; the instance wrappers only forward
 * to GetValue and SetValue.
 */
using System.Windows;

namespace ReadyShipper.UserControls
{
    public partial class SectionHeaderControl
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(string), typeof(SectionHeaderControl), new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(SectionHeaderControl), new PropertyMetadata(""));

        /// <summary>
        /// Returns the same fixed name on every read and needs no instance.
        /// </summary>
        public static string TwoLinesName { get => "_two_lines"; }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public SectionHeaderControl()
        {
            InitializeComponent();
        }
    }
}
