// Stand-in for the shipping engine (com.nortetor.*): keeps the automation rules in memory, by UUID (singleton).
using System.Collections.Generic;

namespace com.nortetor.cordage.plugins.automation
{
    public class AutomationRuleManager
    {
        private static readonly AutomationRuleManager Instance = new AutomationRuleManager();

        private readonly Dictionary<string, AutomationRule> _rules = new Dictionary<string, AutomationRule>();

        public static AutomationRuleManager getInstance() => Instance;

        /// <summary>The rules live in memory only: there is nothing stored to load.</summary>
        public void loadRules()
        {
        }

        /// <summary>Adds the rule, or replaces the rule with the same UUID.</summary>
        public void saveRule(AutomationRule rule)
        {
            lock (_rules)
            {
                _rules[rule.getUUID()] = rule;
            }
        }

        public AutomationRule getRuleByUUID(string uuid)
        {
            lock (_rules)
            {
                return uuid != null && _rules.TryGetValue(uuid, out var rule) ? rule : null;
            }
        }

        public void deleteRuleByUUID(string uuid)
        {
            lock (_rules)
            {
                if (uuid != null)
                {
                    _rules.Remove(uuid);
                }
            }
        }
    }
}
