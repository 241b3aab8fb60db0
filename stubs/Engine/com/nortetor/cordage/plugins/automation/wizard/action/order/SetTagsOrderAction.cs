// Stand-in for the shipping engine (com.nortetor.*): rule action that adds, sets or removes an order's tags.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order
{
    public class SetTagsOrderAction : Action
    {
        private readonly ActionCommand _command;

        public SetTagsOrderAction(ActionCommand command, string tags) : base(tags)
        {
            _command = command;
        }

        public SetTagsOrderAction(string tags) : this(ActionCommand.ADD, tags)
        {
        }

        public ActionCommand getCommand() => _command;

        public sealed class ActionCommand
        {
            public static readonly ActionCommand ADD = new ActionCommand("ADD");
            public static readonly ActionCommand SET = new ActionCommand("SET");
            public static readonly ActionCommand REMOVE = new ActionCommand("REMOVE");

            private readonly string _name;

            private ActionCommand(string name)
            {
                _name = name;
            }

            public override string ToString() => _name;
        }
    }
}
