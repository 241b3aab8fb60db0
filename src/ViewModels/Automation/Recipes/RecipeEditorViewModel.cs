using System;
using System.Linq;
using System.Threading.Tasks;
using com.nortetor.cordage.plugins.automation;
using com.nortetor.cordage.plugins.scripting.recipes;
using ReadyShipper.Annotations;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Automation.Recipes
{
    /// <summary>
    /// View model of the recipe editor: the name and Python code of the selected recipe. Selecting
    /// another recipe saves the current one when it was changed.
    /// </summary>
    public class RecipeEditorViewModel : PropertyNotifier
    {
        private RecipeViewModel _recipeItem;
        private string _savedName;
        private string _error;

        public RecipeViewModel RecipeItem
        {
            get => _recipeItem;
            set
            {
                if (ReferenceEquals(_recipeItem, value))
                    return;

                if (IsDirty)
                    Save();

                _recipeItem = value;
                _savedName = value?.Name;
                Error = null;
                OnPropertyChanged(nameof(RecipeName));
                OnPropertyChanged(nameof(Code));
                OnPropertyChanged(nameof(RecipeItem));
                ClearDiff();
            }
        }

        [CanBeDirty]
        public string RecipeName
        {
            get => RecipeItem?.Name;
            set
            {
                if (string.Equals(RecipeName, value, StringComparison.Ordinal))
                    return;

                if (RecipeItem != null)
                    RecipeItem.Name = value;
                OnPropertyChanged(nameof(RecipeName));
            }
        }

        [CanBeDirty]
        public string Code
        {
            get => RecipeItem?.Code;
            set
            {
                if (string.Equals(Code, value, StringComparison.Ordinal))
                    return;

                if (RecipeItem != null)
                    RecipeItem.Code = value;
                OnPropertyChanged(nameof(Code));
            }
        }

        /// <summary>
        /// Why the last save was refused; null when it was not.
        /// </summary>
        public string Error
        {
            get => _error;
            private set => SetField(ref _error, value);
        }

        public RecipeEditorViewModel()
        {
            ClearDiff();
        }

        /// <summary>
        /// Writes the recipe to the engine under its name, replacing the recipe it was loaded as,
        /// and saves the settings. A blank name, or one another recipe has, is refused.
        /// </summary>
        public void Save()
        {
            if (RecipeItem == null)
                return;

            var manager = AutomationRecipeManager.getInstance();
            if (string.IsNullOrWhiteSpace(RecipeName))
            {
                Error = "Recipe name cannot be left blank.";
                return;
            }

            if (RecipeName != _savedName && manager.getRecipeByName(RecipeName) != null)
            {
                Error = $"A recipe named \"{RecipeName}\" already exists.";
                return;
            }

            if (_savedName != null && _savedName != RecipeName)
                manager.deleteRecipeByName(_savedName);

            manager.saveRecipe(new Recipe(RecipeName, Code ?? string.Empty));
            Settings7.Instance.Save();

            _savedName = RecipeName;
            Error = null;
            ClearDiff();
        }

        /// <summary>
        /// Selects a new, not yet saved recipe named "New Recipe" (or "New Recipe 2", ...).
        /// </summary>
        public void GenerateAndSelectNewRecipe()
        {
            var names = UtilsHelper.ToNativeList<Recipe>(AutomationRecipeManager.getInstance().getRecipes())
                .Select(r => r.getName()).ToList();
            var name = "New Recipe";
            for (var i = 2; names.Contains(name); i++)
            {
                name = $"New Recipe {i}";
            }

            RecipeItem = new RecipeViewModel { Name = name, Code = "def ORDER_FUNCTION(order):\n    pass\n" };
            _savedName = null;
        }

        /// <summary>
        /// Deletes the selected recipe from the engine and saves the settings; the editor is left
        /// empty without saving it back.
        /// </summary>
        public void RemoveSelectedRecipe()
        {
            if (RecipeItem == null)
                return;

            AutomationRecipeManager.getInstance().deleteRecipeByName(_savedName ?? RecipeName);
            Settings7.Instance.Save();

            ClearDiff();
            RecipeItem = null;
        }

        /// <summary>
        /// Runs the code on a test order through the Python service; gives the script's output or
        /// error text, empty on success.
        /// </summary>
        public Task<string> TestExpressionAsync()
        {
            var code = Code ?? string.Empty;

            return Task.Run(() =>
            {
                var service = PythonServiceProvider.getInstance().getService();

                return service == null ? "Automation recipes are turned off." : service.test(code);
            });
        }
    }
}
