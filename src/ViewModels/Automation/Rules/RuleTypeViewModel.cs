using System.Collections.Generic;
using ReadyShipper.Enumerators;
using ReadyShipper.ViewModels.Automation.Rules.Enumerators;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    /// <summary>
    /// What a rule alters (items, boxes or the order), with the name and description shown for
    /// it. The three shared instances are compared by reference.
    /// </summary>
    public class RuleTypeViewModel
    {
        public static readonly RuleTypeViewModel itemRuleType = new RuleTypeViewModel(RuleType.Item);
        public static readonly RuleTypeViewModel boxRuleType = new RuleTypeViewModel(RuleType.Box);
        public static readonly RuleTypeViewModel orderRuleType = new RuleTypeViewModel(RuleType.Order);

        public RuleType Type { get; }
        public string Name => Type.GetDisplayName();
        public string Description => Type.GetDescription();

        private RuleTypeViewModel(RuleType type)
        {
            Type = type;
        }

        public static List<RuleTypeViewModel> GetAllRuleTypes()
        {
            return new List<RuleTypeViewModel> { itemRuleType, boxRuleType, orderRuleType };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
