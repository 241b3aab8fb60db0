// Stand-in for the shipping engine (com.nortetor.*): adds the engine's built-in automation rules to the rule manager.
namespace com.nortetor.cordage.plugins.automation
{
    public class AutomationBuiltInRulesBuilder
    {
        /// <summary>The stand-in ships no built-in rules, so nothing is added.</summary>
        public static void addRulesToManagerIfNeeded()
        {
        }
    }
}
