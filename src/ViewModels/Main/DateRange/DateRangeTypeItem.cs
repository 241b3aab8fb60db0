/*
 * Pairs a display label with a DateRangeType value for binding. The type is fixed at construction,
 * while subclasses may change the label, which notifies bindings.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Main.DateRange
{
    public class DateRangeTypeItem : PropertyNotifier
    {
        private string _displayName;

        public string DisplayName
        {
            get { return _displayName; }
            protected set
            {
                // Ordinal comparison; an unchanged label raises no notification.
                if (string.Equals(_displayName, value))
                    return;
                _displayName = value;
                OnPropertyChanged();
            }
        }

        public DateRangeType Type { get; }

        public DateRangeTypeItem(string displayName, DateRangeType type)
        {
            DisplayName = displayName;
            Type = type;
        }
    }
}
