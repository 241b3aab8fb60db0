// Stand-in for the shipping engine (com.nortetor.*): base of the automation rule wizard's actions (an action kind and its value).
namespace com.nortetor.cordage.plugins.automation.wizard.action
{
    public abstract class Action
    {
        private readonly string _value;

        protected Action(string value)
        {
            _value = value;
        }

        /// <summary>The action kind's name: its class's simple name, as java.lang.Class.getSimpleName() gives it.</summary>
        public virtual string getName() => GetType().Name;

        public virtual string getValue() => _value;

        /// <summary>The value as shown to the user; actions with a fixed choice of values show the choice's display name.</summary>
        public virtual string getDisplayValue() => _value;
    }
}
