// Stand-in for Xceed.Wpf.Toolkit: the base of the input controls, holding the text the user edits.
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit.Primitives
{
    public abstract class InputBase : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(InputBase),
            new FrameworkPropertyMetadata(default(string), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((InputBase) d).OnTextChanged((string) e.OldValue, (string) e.NewValue)));

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
        }
    }
}
