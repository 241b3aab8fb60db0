// Stand-in for the shipping engine (com.nortetor.*): rule action that sets a box's declared value from a chosen source.
using System.Linq;

namespace com.nortetor.cordage.plugins.automation.wizard.action.box
{
    public class SetDeclaredValueBoxAction : BoxAction
    {
        public SetDeclaredValueBoxAction(string value) : base(value)
        {
        }

        public override string getDisplayValue()
        {
            return Target.values().FirstOrDefault(target => target.getName() == getValue())?.getDisplayName() ?? getValue();
        }

        /// <summary>Where the declared value is taken from.</summary>
        public sealed class Target
        {
            public static readonly Target ITEMS_TOTAL = new Target("ITEMS_TOTAL", "Total of the box's items");
            public static readonly Target NONE = new Target("NONE", "No declared value");

            private static readonly Target[] All = { ITEMS_TOTAL, NONE };

            private readonly string _name;
            private readonly string _displayName;

            private Target(string name, string displayName)
            {
                _name = name;
                _displayName = displayName;
            }

            public static Target[] values() => (Target[])All.Clone();

            public string getName() => _name;
            public string getDisplayName() => _displayName;
            public override string ToString() => _name;
        }
    }
}
