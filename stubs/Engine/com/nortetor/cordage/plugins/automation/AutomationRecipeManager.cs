// Stand-in for the shipping engine (com.nortetor.*): keeps the automation recipes (Python scripts) in memory, by name (singleton).
using System.Collections.Generic;
using com.nortetor.cordage.plugins.scripting.recipes;

namespace com.nortetor.cordage.plugins.automation
{
    public class AutomationRecipeManager
    {
        private static readonly AutomationRecipeManager Instance = new AutomationRecipeManager();

        private readonly List<Recipe> _recipes = new List<Recipe>();

        public static AutomationRecipeManager getInstance() => Instance;

        /// <summary>The recipes live in memory only: there is nothing stored to load.</summary>
        public void loadRecipes()
        {
        }

        /// <summary>A copy of the recipes (Recipe elements) in the order they were added.</summary>
        public java.util.List getRecipes()
        {
            lock (_recipes)
            {
                return new java.util.ArrayList(_recipes);
            }
        }

        public Recipe getRecipeByName(string name)
        {
            lock (_recipes)
            {
                return _recipes.Find(r => r.getName() == name);
            }
        }

        /// <summary>Adds the recipe last, or replaces the recipe with the same name in its place.</summary>
        public void saveRecipe(Recipe recipe)
        {
            lock (_recipes)
            {
                var index = _recipes.FindIndex(r => r.getName() == recipe.getName());
                if (index < 0)
                {
                    _recipes.Add(recipe);
                }
                else
                {
                    _recipes[index] = recipe;
                }
            }
        }

        public void deleteRecipeByName(string name)
        {
            lock (_recipes)
            {
                _recipes.RemoveAll(r => r.getName() == name);
            }
        }
    }
}
