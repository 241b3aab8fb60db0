/*
 * Represents a date-range choice whose bounds the user sets. It listens to its own change
 * notifications and rebuilds the inherited display name from the start and end dates. When both
 * dates are empty, it falls back to the fixed "Custom Range" label.
 */
using System;
using System.ComponentModel;
using ReadyShipper.Enumerators;

namespace ReadyShipper.ViewModels.Main.DateRange
{
    public class CustomDateRangeTypeItem : DateRangeTypeItem
    {
        private DateTime? _dateRangeStart;

        public DateTime? DateRangeStart
        {
            get { return _dateRangeStart; }
            set
            {
                // Nullable values are compared by value, so assigning the same date raises no
                // notification.
                if (Equals(_dateRangeStart, value))
                    return;
                _dateRangeStart = value;
                OnPropertyChanged();
            }
        }

        private DateTime? _dateRangeEnd;

        public DateTime? DateRangeEnd
        {
            get { return _dateRangeEnd; }
            set
            {
                if (Equals(_dateRangeEnd, value))
                    return;
                _dateRangeEnd = value;
                OnPropertyChanged();
            }
        }

        public CustomDateRangeTypeItem()
            : base("Custom Range", DateRangeType.Custom)
        {
            // Subscribing to its own event means any change of either date, from any setter,
            // refreshes DisplayName.
            PropertyChanged += CustomDateRangeTypeItem_PropertyChanged;
        }

        private void CustomDateRangeTypeItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Setting DisplayName raises PropertyChanged again; that change is not a date, so it
            // returns here and no loop occurs.
            if (e.PropertyName != nameof(DateRangeStart) && e.PropertyName != nameof(DateRangeEnd))
                return;

            if (!DateRangeStart.HasValue && !DateRangeEnd.HasValue)
            {
                DisplayName = "Custom Range";
                return;
            }

            // If only one bound is set, the other side of the arrow is left blank. Dates use the
            // current culture's short format.
            DisplayName = $"{(DateRangeStart?.ToShortDateString())} → {(DateRangeEnd?.ToShortDateString())}";
        }
    }
}
