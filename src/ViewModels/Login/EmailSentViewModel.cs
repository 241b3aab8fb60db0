/*
 * Builds one message telling the user that password-reset instructions were sent to the given
 * address. Its setter notifies only when the text differs by ordinal comparison.
 */
using System;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Login
{
    public class EmailSentViewModel : PropertyNotifier
    {
        private string _message;
        public string Message
        {
            get => _message;
            set
            {
                if (string.Equals(_message, value, StringComparison.Ordinal)) return;
                _message = value;
                OnPropertyChanged();
            }
        }

        public EmailSentViewModel(string email)
        {
            Message = $"We just sent you an email to {email} with instructions to reset your password";
        }
    }
}
