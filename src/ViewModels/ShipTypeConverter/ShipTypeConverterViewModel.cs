/*
 * Edits the engine's ship type conversion rules as a list of criteria rows. Load clears the list
 * and wraps each conversion rule held by the automation rule manager in a CriteriaViewModel. The
 * rows are then changed, added or deleted in place. Save deletes every conversion rule the manager
 * holds, saves a rule built by MakeRule for each row that has both a current ship type and a ship
 * type to set, and then stores the settings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.nortetor.cordage.plugins.automation;
using ReadyShipper.Automation;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Automation.Rules;

namespace ReadyShipper.ViewModels.ShipTypeConverter
{
    /// <summary>
    /// The ship type conversion rules: each criteria changes an order's ship type (and optionally
    /// its ship via, package type and packaging) when the order has the given ship type, weight
    /// range and packaging. The rules are kept by the engine's rule manager.
    /// </summary>
    public class ShipTypeConverterViewModel : PropertyNotifier
    {
        /// <summary>
        /// Set from outside; SetField raises a change notification when the list is replaced.
        /// </summary>
        private IEnumerable<string> _packagingNames;

        public ObservableCollection<CriteriaViewModel> Criteria { get; } = new ObservableCollection<CriteriaViewModel>();

        /// <summary>
        /// These choice lists are fetched again on each read, not cached.
        /// </summary>
        public List<string> ShipTypes => RuleEditorViewModel.AvailableShipTypes;
        public List<string> ShipVias => RuleEditorViewModel.GetAvailableShipVias();
        public List<string> PackageTypes => Constants.PackageTypes.GetPackageTypes();

        public IEnumerable<string> PackagingNames
        {
            get => _packagingNames;
            set => SetField(ref _packagingNames, value);
        }

        /// <summary>
        /// Reads the conversion rules from the rule manager.
        /// </summary>
        public void Load()
        {
            // Clearing first makes a second Load replace the rows rather than append duplicates of
            // them.
            Criteria.Clear();
            foreach (var rule in GetConversionRules())
            {
                Criteria.Add(new CriteriaViewModel(rule));
            }
        }

        /// <summary>
        /// Replaces the conversion rules in the rule manager with the criteria and saves the
        /// settings. Criteria without a current ship type or a ship type to set are dropped.
        /// </summary>
        public void Save()
        {
            var manager = AutomationRuleManager.getInstance();
            // All existing conversion rules go first, including those whose rows were deleted from
            // the list, so the rules saved below take their place.
            foreach (var rule in GetConversionRules())
            {
                manager.deleteRuleByUUID(rule.getUUID());
            }

            // A row with, say, CurrentShipType "Ground" but a blank ShipTypeToSet is skipped here,
            // and its former rule stays deleted.
            foreach (var criteria in Criteria.Where(c => !string.IsNullOrWhiteSpace(c.CurrentShipType) && !string.IsNullOrWhiteSpace(c.ShipTypeToSet)))
            {
                manager.saveRule(criteria.MakeRule());
            }

            // Runs after the rule manager has been changed.
            Settings7.Instance.Save();
        }

        public void AddNewCriteria()
        {
            Criteria.Add(new CriteriaViewModel());
        }

        public void DeleteCriteria(CriteriaViewModel criteria)
        {
            // A null row is ignored, and removing a row that is not in the list changes nothing.
            if (criteria != null)
                Criteria.Remove(criteria);
        }

        /// <summary>
        /// The manager's rule list is turned into a .NET list and narrowed to conversion rules by
        /// the factory's test.
        /// </summary>
        private static List<AutomationRule> GetConversionRules()
        {
            return UtilsHelper.ToNativeList<AutomationRule>(AutomationRuleManager.getInstance().getRules())
                .Where(ShipTypeConvertorRuleFactory.isShipTypeConversionRule)
                .ToList();
        }

        /// <summary>
        /// One conversion rule. Weights are typed as text, such as "1.5 lbs"; text that is not a
        /// weight leaves that end of the range open.
        /// </summary>
        public class CriteriaViewModel : PropertyNotifier
        {
            private string _currentShipType;
            private string _weightFrom;
            private string _weightTo;
            private string _packagingFilter;
            private string _shipTypeToSet;
            private string _shipViaToSet;
            private string _packageTypeToSet;
            private string _packagingToSet;

            public string CurrentShipType { get => _currentShipType; set => SetField(ref _currentShipType, value); }
            public string WeightFrom { get => _weightFrom; set => SetField(ref _weightFrom, value); }
            public string WeightTo { get => _weightTo; set => SetField(ref _weightTo, value); }
            public string PackagingFilter { get => _packagingFilter; set => SetField(ref _packagingFilter, value); }
            public string ShipTypeToSet { get => _shipTypeToSet; set => SetField(ref _shipTypeToSet, value); }
            public string ShipViaToSet { get => _shipViaToSet; set => SetField(ref _shipViaToSet, value); }
            public string PackageTypeToSet { get => _packageTypeToSet; set => SetField(ref _packageTypeToSet, value); }
            public string PackagingToSet { get => _packagingToSet; set => SetField(ref _packagingToSet, value); }

            /// <summary>
            /// A new row has every field null, so Save skips it until both ship types are chosen.
            /// </summary>
            public CriteriaViewModel()
            {
            }

            /// <summary>
            /// The fields are set directly rather than through the properties, so reading a rule
            /// raises no change notifications; an unset weight end is kept as null.
            /// </summary>
            public CriteriaViewModel(AutomationRule rule)
            {
                var weightFrom = AutomationRuleService.GetOrderWeightFrom(rule);
                var weightTo = AutomationRuleService.GetOrderWeightTo(rule);

                _currentShipType = AutomationRuleService.GetCurrentShipType(rule);
                _weightFrom = weightFrom.IsSet ? weightFrom.ToString() : null;
                _weightTo = weightTo.IsSet ? weightTo.ToString() : null;
                _packagingFilter = AutomationRuleService.GetPackagingFilter(rule);
                _shipTypeToSet = AutomationRuleService.GetShipTypeToSet(rule);
                _shipViaToSet = AutomationRuleService.GetShipViaToSet(rule);
                _packageTypeToSet = AutomationRuleService.GetPackageTypeToSet(rule);
                _packagingToSet = AutomationRuleService.GetPackagingToSet(rule);
            }

            public AutomationRule MakeRule()
            {
                // A null weight becomes empty text, which gives an unset weight and so an open end
                // of the range.
                var from = new NativeDBWeight(WeightFrom ?? string.Empty);
                var to = new NativeDBWeight(WeightTo ?? string.Empty);
                var name = $"{CurrentShipType} to {ShipTypeToSet} ({AutomationRuleService.GetDisplayWeightRange(from, to, "any weight")})";

                // Optional values that are empty or whitespace are passed on as null.
                return AutomationRuleService.MakeShipTypeConversionRule(name, CurrentShipType, ShipTypeToSet, Blank(PackagingFilter),
                    from.CordageValue, to.CordageValue, Blank(ShipViaToSet), Blank(PackageTypeToSet), Blank(PackagingToSet));
            }

            /// <summary>
            /// Null, "" and "  " all give null; any other text is returned unchanged, without
            /// trimming.
            /// </summary>
            private static string Blank(string value)
            {
                return string.IsNullOrWhiteSpace(value) ? null : value;
            }
        }
    }
}
