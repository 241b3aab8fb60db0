// Stand-in for the shipping engine (com.nortetor.*): keeps the automation recipes (Python scripts) in memory (singleton).
namespace com.nortetor.cordage.plugins.automation
{
    public class AutomationRecipeManager
    {
        private static readonly AutomationRecipeManager Instance = new AutomationRecipeManager();

        public static AutomationRecipeManager getInstance() => Instance;

        /// <summary>The recipes live in memory only: there is nothing stored to load.</summary>
        public void loadRecipes()
        {
        }
    }
}
