// Stand-in for the shipping engine (com.nortetor.*): keeps the automation rules in memory, in their running order (singleton).
using System.Collections.Generic;
using System.Linq;

namespace com.nortetor.cordage.plugins.automation
{
    public class AutomationRuleManager
    {
        private static readonly AutomationRuleManager Instance = new AutomationRuleManager();

        private readonly List<AutomationRule> _rules = new List<AutomationRule>();

        private AutomationRuleManager()
        {
            notificationcenter.NotificationCenter.defaultCenter().addObserver(this, nameof(newOrderCreated), orders.notification.OrderNotifications.NewOrderCreatedNotification, null);
        }

        public static AutomationRuleManager getInstance() => Instance;

        /// <summary>The rules live in memory only: there is nothing stored to load.</summary>
        public void loadRules()
        {
        }

        /// <summary>Adds the rule last, or replaces the rule with the same UUID in its place.</summary>
        public void saveRule(AutomationRule rule)
        {
            lock (_rules)
            {
                var index = _rules.FindIndex(r => r.getUUID() == rule.getUUID());
                if (index < 0)
                {
                    _rules.Add(rule);
                }
                else
                {
                    _rules[index] = rule;
                }
            }
        }

        public AutomationRule getRuleByUUID(string uuid)
        {
            lock (_rules)
            {
                return _rules.Find(r => r.getUUID() == uuid);
            }
        }

        public void deleteRuleByUUID(string uuid)
        {
            lock (_rules)
            {
                _rules.RemoveAll(r => r.getUUID() == uuid);
            }
        }

        /// <summary>A copy of the rules (AutomationRule elements) in their running order.</summary>
        public java.util.List getRules()
        {
            lock (_rules)
            {
                return new java.util.ArrayList(_rules);
            }
        }

        /// <summary>Runs a rule on an order by hand (its hotkey): when its filters accept the order, its actions change it.</summary>
        public void runRule(AutomationRule rule, com.nortetor.cordage.orders.Order order)
        {
            RuleRunner.run(rule, order);
        }

        /// <summary>A new order (NewOrderCreatedNotification) gets the enabled rules for incoming orders, in their running order.</summary>
        public void newOrderCreated(notificationcenter.Notification notification)
        {
            if (!(notification.getObject() is com.nortetor.cordage.orders.Order order)) return;
            foreach (var rule in getRules().toArray().Cast<AutomationRule>().Where(r => r.isEnabled() && r.Trigger == RuleTrigger.INCOMING_ORDER_IN_VIEW))
            {
                RuleRunner.run(rule, order);
            }
        }

        /// <summary>Moves the rule at one place of the running order to another.</summary>
        public void moveRule(int fromIndex, int toIndex)
        {
            lock (_rules)
            {
                var rule = _rules[fromIndex];
                _rules.RemoveAt(fromIndex);
                _rules.Insert(toIndex, rule);
            }
        }
    }
}
