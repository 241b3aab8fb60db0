using System;
using System.Windows.Input;
using ReadyShipper.Commands;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Dialogs.Information
{
    /// <summary>
    /// The texts of a message with one button. OkCommand runs the given action, or nothing when
    /// none was given.
    /// </summary>
    public class InformationDialogViewModel : PropertyNotifier
    {
        public string Message { get; }
        public string Title { get; }
        public string OkMessage { get; }
        public ICommand OkCommand { get; }

        public InformationDialogViewModel(string message, string title, string okMessage, Action okCommand)
        {
            Message = message;
            Title = title;
            OkMessage = okMessage;
            OkCommand = new RelayCommand(okCommand);
        }
    }
}
