// Stand-in for the shipping engine (com.nortetor.*): rule action that sets a box's delivery confirmation.
using System.Linq;

namespace com.nortetor.cordage.plugins.automation.wizard.action.box
{
    public class SetDeliveryConfirmationBoxAction : BoxAction
    {
        private static readonly SupportedValue[] All =
        {
            new SupportedValue("none", "None"),
            new SupportedValue("delivery", "Delivery confirmation"),
            new SupportedValue("signature", "Signature required"),
            new SupportedValue("adult_signature", "Adult signature required"),
        };

        /// <summary>The delivery confirmations the action can set (SupportedValue elements).</summary>
        public static readonly java.util.List SUPPORTED_VALUES = new java.util.ArrayList(All);

        public SetDeliveryConfirmationBoxAction(string value) : base(value)
        {
        }

        public override string getDisplayValue()
        {
            return All.FirstOrDefault(value => value.getId() == getValue())?.getDisplayName() ?? getValue();
        }

        public sealed class SupportedValue
        {
            private readonly string _id;
            private readonly string _displayName;

            internal SupportedValue(string id, string displayName)
            {
                _id = id;
                _displayName = displayName;
            }

            public string getId() => _id;
            public string getDisplayName() => _displayName;
        }
    }
}
