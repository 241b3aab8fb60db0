/*
 * Mirrors the engine's recipe list as view models a list can bind to, and tracks which one is
 * selected. ReloadRecipes rebuilds the list from the engine each time it is called, and it leaves
 * SelectedItem as it was.
 */
using System.Collections.ObjectModel;
using com.nortetor.cordage.plugins.automation;
using com.nortetor.cordage.plugins.scripting.recipes;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Automation.Recipes
{
    /// <summary>
    /// The list of automation recipes in the recipes window, as the engine keeps them.
    /// </summary>
    public class RecipesViewModel : PropertyNotifier
    {
        private RecipeViewModel _selectedItem;

        public ObservableCollection<RecipeViewModel> Items { get; } = new ObservableCollection<RecipeViewModel>();

        public RecipeViewModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                    return;

                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
                // HasItemSelected is computed from SelectedItem, so it needs its own notification
                // whenever the selection changes.
                OnPropertyChanged(nameof(HasItemSelected));
            }
        }

        public bool HasItemSelected => SelectedItem != null;

        public void ReloadRecipes()
        {
            // Clearing first makes each reload replace every item with a new copy, rather than
            // adding to what an earlier reload left.
            Items.Clear();
            foreach (var recipe in UtilsHelper.ToNativeList<Recipe>(AutomationRecipeManager.getInstance().getRecipes()))
            {
                Items.Add(new RecipeViewModel(recipe));
            }
        }
    }
}
