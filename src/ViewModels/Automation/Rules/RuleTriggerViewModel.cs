using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.plugins.automation;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    /// <summary>
    /// When a rule runs, over the engine's trigger. The shared instances are compared by
    /// reference; an engine trigger converts back to its instance.
    /// </summary>
    public class RuleTriggerViewModel
    {
        public static readonly RuleTriggerViewModel ManualTrigger = new RuleTriggerViewModel(RuleTrigger.MANUAL);
        public static readonly RuleTriggerViewModel BeforeShippingTrigger = new RuleTriggerViewModel(RuleTrigger.BEFORE_SHIPPING);
        public static readonly RuleTriggerViewModel IncomingOrderInTheViewTrigger = new RuleTriggerViewModel(RuleTrigger.INCOMING_ORDER_IN_VIEW);

        public static List<RuleTriggerViewModel> AllTriggers { get; } =
            new List<RuleTriggerViewModel> { ManualTrigger, BeforeShippingTrigger, IncomingOrderInTheViewTrigger };

        private readonly RuleTrigger _trigger;

        public string Name => _trigger.getDisplayName();

        private RuleTriggerViewModel(RuleTrigger trigger)
        {
            _trigger = trigger;
        }

        public RuleTrigger GetCordageTrigger()
        {
            return _trigger;
        }

        /// <summary>
        /// A rule saved without a trigger runs manually.
        /// </summary>
        public static explicit operator RuleTriggerViewModel(RuleTrigger trigger)
        {
            return AllTriggers.FirstOrDefault(t => t._trigger == trigger) ?? ManualTrigger;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
