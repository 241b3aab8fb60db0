namespace ReadyShipper.ViewModels.Dialogs.Progress
{
    /// <summary>
    /// Progress of applying the order changes that arrived while refreshing was paused.
    /// </summary>
    public class ReadyCloudSynchronizationViewModel : ProgressIndicationViewModel
    {
        public ReadyCloudSynchronizationViewModel() : base("Synchronization", "Applying changes made on ReadyCloud ...")
        {
        }
    }
}
