// Stand-in for the shipping engine (com.nortetor.*): Python code the engine runs before a recipe.
namespace com.nortetor.cordage.plugins.scripting.recipes
{
    public class PythonScripts
    {
        /// <summary>Imports the order and value types into the recipe's scope.</summary>
        public const string RECIPE_INIT =
            "from com.nortetor.cordage.orders import *\n" +
            "from com.nortetor.cordage.util.dbtypes import *\n";
    }
}
