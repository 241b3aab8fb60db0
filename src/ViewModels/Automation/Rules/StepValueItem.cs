using com.nortetor.cordage.automation.step;
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    /// <summary>
    /// One action kind of the rule editor, made from the engine's action class: its name (what
    /// the rule builder makes the action by), the text shown for it, and the type of its value.
    /// Two items of the same action class are equal.
    /// </summary>
    public class StepValueItem
    {
        private readonly java.lang.Class _stepClass;

        public string Name { get; }
        public string DisplayName { get; }
        public StepValue Value { get; }

        public StepValueItem(java.lang.Class stepClass)
        {
            _stepClass = stepClass;
            var meta = StepMeta.of(stepClass);
            Name = stepClass.getSimpleName();
            DisplayName = meta.getDisplayName();
            Value = new StepValue(meta.getValueType());
        }

        /// <summary>
        /// Whether the action class is TAction or derives from it.
        /// </summary>
        public bool CheckIfImplements<TAction>()
        {
            return ((java.lang.Class)typeof(TAction)).isAssignableFrom(_stepClass);
        }

        public override bool Equals(object obj)
        {
            return obj is StepValueItem other && Equals(_stepClass, other._stepClass);
        }

        public override int GetHashCode()
        {
            return _stepClass.GetHashCode();
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// The DB type an action's value is read as.
        /// </summary>
        public class StepValue
        {
            private readonly java.lang.Class _type;

            public StepValue(java.lang.Class type)
            {
                _type = type;
            }

            public bool IsDBBooleanType => Equals(_type, (java.lang.Class)typeof(DBBoolean));
            public bool IsDBWeightType => Equals(_type, (java.lang.Class)typeof(DBWeight));
            public bool IsDBMoneyType => Equals(_type, (java.lang.Class)typeof(DBMoney));
            public bool IsDBLengthType => Equals(_type, (java.lang.Class)typeof(DBLength));
        }
    }
}
