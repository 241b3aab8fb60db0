// Stand-in for the shipping engine (com.nortetor.*): comparison operator of a rule filter (numeric or text).
namespace com.nortetor.cordage.plugins.automation.enums
{
    public interface Operator
    {
        string name();
    }
}
