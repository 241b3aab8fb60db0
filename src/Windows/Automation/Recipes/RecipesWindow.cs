/*
 * Recipe list window that pairs a list view model with an embedded editor control, both read from
 * DataContext. On load it reloads recipes and selects the first one. Selecting, adding or deleting
 * a recipe hands the current recipe to the editor's view model. Closing the window saves whatever
 * the editor holds.
 */
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Automation.Recipes;
using ReadyShipper.Windows.Dialogs.Confirmation;

namespace ReadyShipper.Windows.Automation.Recipes;

public partial class RecipesWindow : BaseWindow
{
    public RecipesWindow()
    {
        InitializeComponent();
    }

    public RecipesViewModel ViewModel => ValidationHelper.CheckNotNull(DataContext as RecipesViewModel, null, nameof(ViewModel));

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        ViewModel.ReloadRecipes();
        SelectFirstItem();
    }

    private void SelectFirstItem()
    {
        if (ViewModel.Items.Count > 0)
        {
            RecipesList.SelectedIndex = 0;
        }
    }

    private void AddRecipeButton_Click(object sender, RoutedEventArgs e)
    {
        // The new recipe is saved before the reload so the reloaded list contains it. The last
        // index is then taken as the new recipe.
        EditorControl.ViewModel.GenerateAndSelectNewRecipe();
        EditorControl.ViewModel.Save();
        ViewModel.ReloadRecipes();
        RecipesList.SelectedIndex = RecipesList.Items.Count - 1; // select last item
    }

    private void DeleteRecipeButton_Click(object sender, RoutedEventArgs e)
    {
        if (ViewModel.SelectedItem == null)
        {
            return;
        }

        var confirmationDialog = new ConfirmationDialog(
            "Are you sure you want to permanently delete recipe? This operation can't be undone.", "Delete Recipe",
            null, "Delete", "Cancel");
        var result = confirmationDialog.ShowDialog();

        if (result != true)
        {
            return;
        }

        // Removal goes through the editor view model, which acts on its own current recipe, set
        // from the list selection in RecipesList_OnSelectionChanged.
        EditorControl.ViewModel.RemoveSelectedRecipe();
        ViewModel.ReloadRecipes();
        SelectFirstItem();
    }

    private void RecipesList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        DeleteButton.IsEnabled = ViewModel.HasItemSelected;

        // When the selection clears, for example during a reload, the editor keeps its previous
        // recipe instead of being reset.
        if (ViewModel.SelectedItem == null)
        {
            return;
        }

        EditorControl.ViewModel.RecipeItem = ViewModel.SelectedItem;
        ViewModel.OnPropertyChanged("HasItemSelected");
    }

    private void RecipesWindow_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Saving on close writes back edits made to the editor's current recipe.
        EditorControl.ViewModel.Save();
    }
}
