// Stand-in for the shipping engine (com.nortetor.*): thrown when a rule filter or action is given a value it cannot read.
namespace com.nortetor.cordage.plugins.automation.wizard
{
    public class InvalidValueException : java.lang.Exception
    {
        public InvalidValueException(string message) : base(message)
        {
        }
    }
}
