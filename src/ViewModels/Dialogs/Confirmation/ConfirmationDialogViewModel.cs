using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Dialogs.Confirmation
{
    /// <summary>
    /// The texts of a yes/no question: the message, the title with an optional second line, and
    /// the captions of the two buttons.
    /// </summary>
    public class ConfirmationDialogViewModel : PropertyNotifier
    {
        public string Message { get; }
        public string Title { get; }
        public string TitleSub { get; }
        public string OkMessage { get; }
        public string CancelMessage { get; }

        public bool IsTitleSubSet => !string.IsNullOrWhiteSpace(TitleSub);

        public ConfirmationDialogViewModel(string message, string title, string titleSub, string okMessage, string cancelMessage)
        {
            Message = message;
            Title = title;
            TitleSub = titleSub;
            OkMessage = okMessage;
            CancelMessage = cancelMessage;
        }
    }
}
