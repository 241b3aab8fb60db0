/*
 * Holds a recipe's name and code as change-notifying properties, filled from an engine recipe or
 * set directly for a recipe not yet saved. Each setter compares ordinally and raises its change
 * event only when the text really differs.
 */
using System;
using com.nortetor.cordage.plugins.scripting.recipes;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Automation.Recipes
{
    /// <summary>
    /// One recipe of the recipes list: its name and its Python code, copied from the engine's
    /// recipe.
    /// </summary>
    public class RecipeViewModel : PropertyNotifier
    {
        private string _name;
        private string _code;

        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;

                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Code
        {
            get => _code;
            set
            {
                if (string.Equals(_code, value, StringComparison.Ordinal))
                    return;

                _code = value;
                OnPropertyChanged(nameof(Code));
            }
        }

        public RecipeViewModel()
        {
        }

        /// <summary>
        /// Goes through the setters, so building from a recipe raises change events for both
        /// properties; a null recipe throws on the first call.
        /// </summary>
        public RecipeViewModel(Recipe recipe)
        {
            Name = recipe.getName();
            Code = recipe.getCode();
        }
    }
}
