/*
 * Supplies two texts for a waiting screen during account sync: a greeting built from the current
 * session's organization name and a fixed hold message. Each setter notifies only on an ordinal
 * change.
 */
using System;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Login
{
    public class QuoteViewModel : PropertyNotifier
    {
        private string _helloMessage;
        public string HelloMessage
        {
            get => _helloMessage;
            set
            {
                if (string.Equals(_helloMessage, value, StringComparison.Ordinal)) return;
                _helloMessage = value;
                OnPropertyChanged();
            }
        }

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

        public QuoteViewModel()
        {
            // The session is read once, at construction, so the greeting keeps the organization
            // name from that moment.
            HelloMessage = $"Hi, {Session.CurrentSession.OrganizationName}!";
            Message = $"Hang tight while we sync your account...";
        }
    }
}
