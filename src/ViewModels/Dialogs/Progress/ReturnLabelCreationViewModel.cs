namespace ReadyShipper.ViewModels.Dialogs.Progress
{
    /// <summary>
    /// Progress of creating return labels for the selected orders.
    /// </summary>
    public class ReturnLabelCreationViewModel : ProgressIndicationViewModel
    {
        public ReturnLabelCreationViewModel() : base("Return Labels", "Creating return labels ...")
        {
        }
    }
}
