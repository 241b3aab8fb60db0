/*
 * Holds the display state of one item in view settings: whether it is shown, its title, its
 * position and its background. Each setter returns early when the value is unchanged and otherwise
 * raises PropertyChanged, so bindings update only on real changes.
 */
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Windows
{
    public class ViewSetting : PropertyNotifier
    {
        private bool _isVisible;
        private string _title;
        private int _displayIndex;
        private string _background;

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value)
                    return;
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                // string.Equals on two strings compares ordinally and treats two nulls as equal,
                // so assigning null over null raises nothing.
                if (string.Equals(_title, value))
                    return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public int DisplayIndex
        {
            get => _displayIndex;
            set
            {
                if (_displayIndex == value)
                    return;
                _displayIndex = value;
                OnPropertyChanged(nameof(DisplayIndex));
            }
        }

        public string Background
        {
            get => _background;
            set
            {
                if (string.Equals(_background, value))
                    return;
                this.SetField(ref _background, value, nameof(Background));
                OnPropertyChanged(nameof(Background));
            }
        }
    }
}
