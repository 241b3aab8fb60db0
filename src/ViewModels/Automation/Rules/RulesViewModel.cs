using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.nortetor.cordage.plugins.automation;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    /// <summary>
    /// The list of automation rules in the rules window, in the engine's running order. Ship type
    /// conversion rules belong to the ship type converter and are left out; built-in rules show
    /// only on request.
    /// </summary>
    public class RulesViewModel : PropertyNotifier
    {
        private RuleViewModel _selectedItem;
        private bool _showBuiltInRules;

        public ObservableCollection<RuleViewModel> Items { get; } = new ObservableCollection<RuleViewModel>();

        public RuleViewModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                    return;

                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
                OnPropertyChanged(nameof(HasItemSelected));
            }
        }

        public bool HasItemSelected => SelectedItem != null;

        public bool ShowBuiltInRules
        {
            get => _showBuiltInRules;
            set => SetField(ref _showBuiltInRules, value);
        }

        public void ReloadRules()
        {
            Items.Clear();
            foreach (var rule in GetListedRules())
            {
                Items.Add(new RuleViewModel(rule));
            }
        }

        /// <summary>
        /// "New Rule", or "New Rule 2", "New Rule 3", ... when the name is taken.
        /// </summary>
        public string CreateName()
        {
            var names = UtilsHelper.ToNativeList<AutomationRule>(AutomationRuleManager.getInstance().getRules())
                .Select(r => r.getName()).ToList();
            var name = "New Rule";
            for (var i = 2; names.Contains(name); i++)
            {
                name = $"New Rule {i}";
            }

            return name;
        }

        public int IndexOf(RuleViewModel item)
        {
            return Items.IndexOf(item);
        }

        /// <summary>
        /// Moves the listed rule at one index to the place of the listed rule at the other, in the
        /// engine's running order, and saves the new order.
        /// </summary>
        public void Move(int fromIndex, int toIndex)
        {
            var manager = AutomationRuleManager.getInstance();
            var rules = UtilsHelper.ToNativeList<AutomationRule>(manager.getRules());
            var from = rules.FindIndex(r => r.getUUID() == Items[fromIndex].UUID);
            var to = rules.FindIndex(r => r.getUUID() == Items[toIndex].UUID);

            manager.moveRule(from, to);
            Settings7.Instance.Save();
        }

        private IEnumerable<AutomationRule> GetListedRules()
        {
            return UtilsHelper.ToNativeList<AutomationRule>(AutomationRuleManager.getInstance().getRules())
                .Where(r => !ShipTypeConvertorRuleFactory.isShipTypeConversionRule(r))
                .Where(r => ShowBuiltInRules || !r.isBuiltIn());
        }
    }
}
