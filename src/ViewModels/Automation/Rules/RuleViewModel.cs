/*
 * Holds a bindable copy of an automation rule's identity, name, hotkey, description and enabled
 * flag, filled either one property at a time or all at once from an AutomationRule. Each setter
 * raises a change notification only when the value actually differs, so bound views refresh once
 * per real change.
 */
using com.nortetor.cordage;
using com.nortetor.cordage.plugins.automation;
using ReadyShipper.Utils.PropertyNotifiers;
using System;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    public class RuleViewModel : PropertyNotifier
    {
        private string _UUID;
        private string _Name;
        private string _Hotkey;
        private string _Description;
        private bool _Enabled;

        public string UUID
        {
            get => _UUID;
            set
            {
                // Ordinal comparison treats two nulls as equal, so setting null over null raises
                // nothing, while a case-only change such as "a" to "A" still notifies.
                if (String.Equals(_UUID, value, StringComparison.Ordinal))
                    return;

                _UUID = value;
                OnPropertyChanged(nameof(UUID));
            }
        }

        public string Name
        {
            get => _Name;
            set
            {
                if (String.Equals(_Name, value, StringComparison.Ordinal))
                    return;

                _Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Hotkey
        {
            get => _Hotkey;
            set
            {
                if (String.Equals(_Hotkey, value, StringComparison.Ordinal))
                    return;

                _Hotkey = value;
                OnPropertyChanged(nameof(Hotkey));
            }
        }

        public string Description
        {
            get => _Description;
            set
            {
                if (String.Equals(_Description, value, StringComparison.Ordinal))
                    return;

                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public bool Enabled
        {
            get => _Enabled;
            set
            {
                if (_Enabled == value)
                    return;

                _Enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }

        /// <summary>
        /// Leaves every string null and Enabled false until set.
        /// </summary>
        public RuleViewModel()
        {
        }

        /// <summary>
        /// Copies each value through the property setters, so each non-null string and a true
        /// Enabled raise a change event. A null cordageRule throws on the first call.
        /// </summary>
        public RuleViewModel(AutomationRule cordageRule)
        {
            UUID = cordageRule.getUUID();
            Name = cordageRule.getName();
            Hotkey = cordageRule.getHotkey();
            Description = cordageRule.getDescription();
            Enabled = cordageRule.isEnabled();
        }
    }
}
