// Stand-in for the shipping engine (com.nortetor.*): builds an automation rule from the wizard's filters and actions.
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.plugins.automation.enums;
using com.nortetor.cordage.plugins.automation.wizard.action;
using com.nortetor.cordage.plugins.automation.wizard.action.box;
using com.nortetor.cordage.plugins.automation.wizard.action.item;
using com.nortetor.cordage.plugins.automation.wizard.action.order;
using com.nortetor.cordage.plugins.automation.wizard.action.order.asendia;
using com.nortetor.cordage.plugins.automation.wizard.action.order.easypost;
using com.nortetor.cordage.plugins.automation.wizard.action.order.ups;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.automation.wizard.filter;
using com.nortetor.cordage.plugins.automation.wizard.filter.item;
using com.nortetor.cordage.plugins.automation.wizard.filter.logical;
using com.nortetor.cordage.plugins.automation.wizard.filter.order;

namespace com.nortetor.cordage.plugins.automation.wizard
{
    public class AutomationRuleBuilder
    {
        /// <summary>The action classes (java.lang.Class) a rule on orders may use.</summary>
        public static readonly java.util.List availableOrderActions = Classes(
            typeof(ShipOrderAction), typeof(PrintOrderAction), typeof(SetShipViaOrderAction), typeof(SetShipTypeOrderAction),
            typeof(SetBillingStatusOrderAction), typeof(SetShippingStatusOrderAction), typeof(SetTagsOrderAction),
            typeof(DutiesPayorOrderAction), typeof(AsendiaIncotermOrderAction), typeof(EasyPostIncotermOrderAction),
            typeof(SetUpsSimpleRateSizeOrderAction));

        /// <summary>The action classes (java.lang.Class) a rule on boxes may use.</summary>
        public static readonly java.util.List availableBoxActions = Classes(
            typeof(SetOverriddenWeightBoxAction), typeof(SetDeclaredValueBoxAction), typeof(SetInsuredValueBoxAction),
            typeof(SetInsuranceTypeBoxAction), typeof(SetDeliveryConfirmationBoxAction));

        /// <summary>The action classes (java.lang.Class) a rule on items may use.</summary>
        public static readonly java.util.List availableItemActions = Classes(
            typeof(SetDescriptionItemAction), typeof(SetUnitPriceItemAction), typeof(SetUnitWeightItemAction));

        /// <summary>The filter kinds (FilterMeta) the wizard offers, the logical ones first.</summary>
        public static readonly java.util.List availableFilters = new java.util.ArrayList(new[]
        {
            AllOfThemFilter.META, AnyOfThemFilter.META, WeightOrderFilter.META, ShipToCountryOrderFilter.META,
            ShippingStatusOrderFilter.META, UnitPriceItemFilter.META,
        });

        private readonly List<Filter> _filters = new List<Filter>();
        private readonly List<Action> _actions = new List<Action>();
        private RuleTrigger _trigger;
        private string _ruleUUID;
        private string _ruleName;
        private string _ruleDescription;
        private string _hotkey;
        private bool _ruleEnabled = true;

        private static java.util.List Classes(params System.Type[] types) => new java.util.ArrayList(types.Select(type => (java.lang.Class)type));

        /// <summary>Makes the action of the given kind (its class's simple name) with the value.</summary>
        public static Action makeAction(string name, string value)
        {
            var type = new[] { availableOrderActions, availableBoxActions, availableItemActions }
                .SelectMany(list => list.toArray().Cast<java.lang.Class>())
                .Where(clazz => clazz.getSimpleName() == name || clazz.getName() == name)
                .Select(clazz => typeof(Action).Assembly.GetType(clazz.getName()))
                .FirstOrDefault();
            if (type == null)
            {
                throw new InvalidValueException("Unknown action: \"" + name + "\"");
            }
            return (Action)System.Activator.CreateInstance(type, value);
        }

        /// <summary>Makes the text filter of the given kind; a view filter with no views is no filter (null).</summary>
        public static Filter makeStringFilter(string name, StringOperator stringOperator, string value)
        {
            if (name == ViewRelationOrderFilter.META.getName())
            {
                return string.IsNullOrWhiteSpace(value) ? null : new ViewRelationOrderFilter(value);
            }
            if (name == ShipToCountryOrderFilter.META.getName())
            {
                return new ShipToCountryOrderFilter(stringOperator, value);
            }
            if (name == ShippingStatusOrderFilter.META.getName())
            {
                var status = ShippingStatus.values().FirstOrDefault(s => s.getId() == value?.Trim() || s.name() == value?.Trim());
                if (status == null)
                {
                    throw new InvalidValueException("Unknown shipping status: \"" + value + "\"");
                }
                return new ShippingStatusOrderFilter(stringOperator, status);
            }
            throw new InvalidValueException("Unknown filter: \"" + name + "\"");
        }

        /// <summary>Makes the numeric filter of the given kind; a value it cannot read is an InvalidValueException.</summary>
        public static Filter makeNumericFilter(string name, NumericOperator numericOperator, string value)
        {
            if (name == WeightOrderFilter.META.getName())
            {
                return new WeightOrderFilter(numericOperator, value);
            }
            if (name == UnitPriceItemFilter.META.getName())
            {
                return new UnitPriceItemFilter(numericOperator, value);
            }
            throw new InvalidValueException("Unknown filter: \"" + name + "\"");
        }

        /// <summary>Loads the rule with the given UUID from the rule manager; the JSON text gives its heading only.</summary>
        public void loadRule(string json, string uuid)
        {
            var rule = AutomationRuleManager.getInstance().getRuleByUUID(uuid);
            if (rule == null)
            {
                throw new InvalidValueException("No rule with the UUID " + uuid);
            }
            _ruleUUID = rule.getUUID();
            _ruleName = rule.getName();
            _ruleDescription = rule.getDescription();
            _hotkey = rule.getHotkey();
            _ruleEnabled = rule.isEnabled();
            _trigger = rule.Trigger;
            _filters.Clear();
            _filters.AddRange(rule.Filters);
            _actions.Clear();
            _actions.AddRange(rule.Actions);
        }

        public AutomationRule getRule()
        {
            if (string.IsNullOrEmpty(_ruleUUID))
            {
                _ruleUUID = System.Guid.NewGuid().ToString();
            }
            return new AutomationRule(_ruleUUID, _ruleName, _ruleDescription, _hotkey, _ruleEnabled, _trigger, _filters, _actions);
        }

        public void addFilter(Filter filter) => _filters.Add(filter);
        public Filter[] getFilters() => _filters.ToArray();
        public void addAction(Action action) => _actions.Add(action);
        public java.util.List getActions() => new java.util.ArrayList(_actions);
        public void addTrigger(RuleTrigger trigger) => _trigger = trigger;
        public RuleTrigger getTrigger() => _trigger;
        public string getRuleUUID() => _ruleUUID;
        public void setRuleUUID(string uuid) => _ruleUUID = uuid;
        public string getRuleName() => _ruleName;
        public void setRuleName(string name) => _ruleName = name;
        public void setRuleDescription(string description) => _ruleDescription = description;
        public string getHotkey() => _hotkey;
        public void setHotkey(string hotkey) => _hotkey = hotkey;
        public bool getRuleEnabled() => _ruleEnabled;
        public void setRuleEnabled(bool enabled) => _ruleEnabled = enabled;
    }
}
