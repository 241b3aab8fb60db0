// Stand-in for the LoadingIndicators.WPF control library: a plain control, nothing animated.
using System.Windows;
using System.Windows.Controls;

namespace LoadingIndicators.WPF
{
    public class LoadingIndicator : Control
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(LoadingIndicator), new PropertyMetadata(true));

        public bool IsActive
        {
            get => (bool) GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }
}
