/*
 * Pairs a report range enum value with the display text that EnumHelper produces for it, for use
 * as a selectable item. The text is fixed in the constructor, and its setter raises a change only
 * when the new text differs ordinally.
 */
using System;
using ReadyShipper.Enumerators;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Reports
{
    public class RangeTypeItem : PropertyNotifier
    {
        private string _displayName;

        public ReportRangeType Type { get; }
        public string DisplayName
        {
            get => _displayName;
            protected set
            {
                if (string.Equals(_displayName, value, StringComparison.Ordinal))
                    return;
                _displayName = value;
                OnPropertyChanged();
            }
        }

        public RangeTypeItem(ReportRangeType type)
        {
            Type = type;
            DisplayName = EnumHelper.GetDisplayName(type);
        }
    }
}
