/*
 * Holds a user id, a token and a list of organizations for binding, and raises a change
 * notification for a property only when its new value differs from the old one. All three setters
 * are private, so GoToOrganizationsWindow is the only way to fill them. It assigns them in a fixed
 * order (user id, token, organizations), so listeners receive the notifications in that order.
 */
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;
using System.Collections.Generic;

namespace ReadyShipper.ViewModels
{
    public class LoginViewModel : PropertyNotifier
    {
        private string _userId;
        private string _token;
        private List<Organization> _organizations;

        public string UserId
        {
            get { return _userId; }
            private set
            {
                if (string.Equals(_userId, value))
                {
                    return;
                }
                _userId = value;
                OnPropertyChanged(nameof(UserId));
            }
        }

        public string Token
        {
            get { return _token; }
            private set
            {
                if (string.Equals(_token, value))
                {
                    return;
                }
                _token = value;
                OnPropertyChanged(nameof(Token));
            }
        }

        public List<Organization> Organizations
        {
            get { return _organizations; }
            private set
            {
                // List does not override Equals, so this is a reference check. Passing a different
                // list with the same items still notifies, while passing the same instance after
                // changing its contents does not.
                if (Equals(_organizations, value))
                {
                    return;
                }
                _organizations = value;
                OnPropertyChanged(nameof(Organizations));
            }
        }

        public void GoToOrganizationsWindow(string userId, string token, List<Organization> orgs)
        {
            UserId = userId;
            Token = token;
            Organizations = orgs;
        }
    }
}
