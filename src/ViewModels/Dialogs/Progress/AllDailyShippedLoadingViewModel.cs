namespace ReadyShipper.ViewModels.Dialogs.Progress
{
    /// <summary>
    /// Progress of loading the orders shipped today for an end-of-day manifest.
    /// </summary>
    public class AllDailyShippedLoadingViewModel : ProgressIndicationViewModel
    {
        public AllDailyShippedLoadingViewModel() : base("Manifest", "Loading orders shipped today ...")
        {
        }
    }
}
