namespace ReadyShipper.ViewModels.Dialogs.Progress
{
    /// <summary>
    /// Progress of applying an automation recipe to the selected orders.
    /// </summary>
    public class RecipeApplyingViewModel : ProgressIndicationViewModel
    {
        public RecipeApplyingViewModel() : base("Recipe", "Applying the recipe to the selected orders ...")
        {
        }
    }
}
