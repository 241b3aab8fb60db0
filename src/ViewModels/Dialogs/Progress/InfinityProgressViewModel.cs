namespace ReadyShipper.ViewModels.Dialogs.Progress
{
    /// <summary>
    /// Progress of a task whose size is unknown: the dialog shows only the title, the message and
    /// a running bar.
    /// </summary>
    public class InfinityProgressViewModel : ProgressIndicationViewModel
    {
        public InfinityProgressViewModel(string title, string message) : base(title, message)
        {
        }

        public override bool IsIndeterminate => true;
    }
}
