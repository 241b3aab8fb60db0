// Stand-in for the shipping engine (com.nortetor.*): an automation rule (name, trigger, filters, actions), stored as built.
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.plugins.automation.wizard.action;
using com.nortetor.cordage.plugins.automation.wizard.filter;

namespace com.nortetor.cordage.plugins.automation
{
    public class AutomationRule
    {
        private readonly string _uuid;
        private readonly string _name;
        private readonly string _description;
        private readonly string _hotkey;
        private readonly bool _enabled;

        internal AutomationRule(string uuid, string name, string description, string hotkey, bool enabled, RuleTrigger trigger, IEnumerable<Filter> filters, IEnumerable<Action> actions)
        {
            _uuid = uuid;
            _name = name;
            _description = description;
            _hotkey = hotkey;
            _enabled = enabled;
            Trigger = trigger;
            Filters = filters.ToList();
            Actions = actions.ToList();
        }

        internal RuleTrigger Trigger { get; }
        internal List<Filter> Filters { get; }
        internal List<Action> Actions { get; }

        /// <summary>Settings of a ship type conversion rule (see ShipTypeConvertorRuleFactory), by key.</summary>
        internal Dictionary<string, object> ConversionSettings { get; } = new Dictionary<string, object>();

        public string getUUID() => _uuid;
        public string getName() => _name;
        public string getDescription() => _description;
        public string getHotkey() => _hotkey;
        public bool isEnabled() => _enabled;

        /// <summary>Whether the engine made the rule itself; AutomationBuiltInRulesBuilder adds none here.</summary>
        public bool isBuiltIn() => false;

        /// <summary>The rule's heading as JSON text; AutomationRuleBuilder.loadRule reads the rest by the UUID.</summary>
        public string getJSONObject()
        {
            return "{" + string.Join(",", new[]
            {
                Pair("uuid", _uuid), Pair("name", _name), Pair("description", _description), Pair("hotkey", _hotkey),
                "\"enabled\":" + (_enabled ? "true" : "false"),
            }) + "}";
        }

        private static string Pair(string key, string value)
        {
            return "\"" + key + "\":" + (value == null ? "null" : "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
        }
    }
}
