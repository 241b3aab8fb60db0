/*
 * Code-behind for a radio-style control that shows one of three images through its ButtonImage
 * element, chosen by whether it is enabled and checked. ChangeImage picks the image and runs on
 * load and whenever the checked or enabled state changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ReadyShipper.UserControls
{
    /// <summary>
    /// Interaction logic for RadioButtonEx.xaml
    /// </summary>
    public partial class RadioButtonEx
    {
        /// <summary>
        /// The change callbacks are empty, so assigning a new image doesn't update ButtonImage
        /// until the next load, check or enable change.
        /// </summary>
        public static readonly DependencyProperty EnabledUncheckedProperty = DependencyProperty.Register("EnabledUnchecked", typeof(ImageSource), typeof(RadioButtonEx), new PropertyMetadata(onEnabledUncheckedChangedCallback));
        public static readonly DependencyProperty DisabledUncheckedProperty = DependencyProperty.Register("DisabledUnchecked", typeof(ImageSource), typeof(RadioButtonEx), new PropertyMetadata(onDisabledUncheckedChangedCallback));
        public static readonly DependencyProperty EnabledCheckedProperty = DependencyProperty.Register("EnabledChecked", typeof(ImageSource), typeof(RadioButtonEx), new PropertyMetadata(onEnabledCheckedChangedCallback));

        public RadioButtonEx()
        {
            InitializeComponent();
        }

        public ImageSource EnabledUnchecked
        {
            get => (ImageSource)GetValue(EnabledUncheckedProperty);
            set => SetValue(EnabledUncheckedProperty, value);
        }

        private static void onEnabledUncheckedChangedCallback(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
        }

        public ImageSource DisabledUnchecked
        {
            get => (ImageSource)GetValue(DisabledUncheckedProperty);
            set => SetValue(DisabledUncheckedProperty, value);
        }

        private static void onDisabledUncheckedChangedCallback(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
        }

        public ImageSource EnabledChecked
        {
            get => (ImageSource)GetValue(EnabledCheckedProperty);
            set => SetValue(EnabledCheckedProperty, value);
        }

        private static void onEnabledCheckedChangedCallback(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
        }

        private void RadioButton_CheckedChanged(object sender, RoutedEventArgs e)
        {
            ChangeImage();
        }

        private void RadioButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ChangeImage();
        }

        private void RadioButton_Loaded(object sender, RoutedEventArgs e)
        {
            ChangeImage();
        }

        /// <summary>
        /// Enabled and checked shows EnabledChecked; enabled with IsChecked false or null shows
        /// EnabledUnchecked; any disabled state, checked or not, shows DisabledUnchecked.
        /// </summary>
        private void ChangeImage()
        {
            if (IsEnabled && IsChecked == true)
            {
                ButtonImage.Source = EnabledChecked;
            }
            else if (IsEnabled)
            {
                ButtonImage.Source = EnabledUnchecked;
            }
            else
            {
                ButtonImage.Source = DisabledUnchecked;
            }
        }
    }
}
