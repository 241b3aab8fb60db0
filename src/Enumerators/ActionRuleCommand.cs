/*
 * Two rule commands, Set and Clear; Set is zero and the default.
 */
namespace ReadyShipper.Enumerators
{
    public enum ActionRuleCommand
    {
        Set,
        Clear,
    }
}
