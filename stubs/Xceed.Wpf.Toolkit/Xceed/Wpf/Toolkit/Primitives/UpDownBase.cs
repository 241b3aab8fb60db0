// Stand-in for Xceed.Wpf.Toolkit: the base of the up-down controls, keeping Value and Text in step.
using System.Windows;

namespace Xceed.Wpf.Toolkit.Primitives
{
    public abstract class UpDownBase<T> : InputBase
    {
        /// <summary>
        /// The toolkit's Value property also coerces to Minimum and Maximum and raises a
        /// ValueChanged event; this stub does neither.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(T), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(default(T), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((UpDownBase<T>) d).SyncTextAndValue(false)));

        private bool _isSyncing;

        public T Value
        {
            get => (T) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            base.OnTextChanged(oldValue, newValue);
            SyncTextAndValue(true);
        }

        /// <summary>Text that does not convert leaves Value as it was.</summary>
        protected abstract bool TryConvertTextToValue(string text, out T value);

        protected abstract string ConvertValueToText();

        private void SyncTextAndValue(bool fromText)
        {
            if (_isSyncing)
                return;

            _isSyncing = true;
            try
            {
                if (!fromText)
                    Text = ConvertValueToText();
                else if (TryConvertTextToValue(Text, out var value))
                    Value = value;
            }
            finally
            {
                _isSyncing = false;
            }
        }
    }
}
