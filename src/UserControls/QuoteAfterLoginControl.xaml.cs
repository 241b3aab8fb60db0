/*
 * Greets the user after sign-in: the constructor takes a first name extracted from the current
 * session's organization name and, when it isn't blank, writes it into the header text; otherwise
 * the header keeps its markup default.
 */
using ReadyShipper.ReadyCloud;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls
{
    public partial class QuoteAfterLoginControl : UserControl
    {
        public QuoteAfterLoginControl()
        {
            InitializeComponent();

            var appendUsername = UtilsHelper.ExtractFirstName(Session.CurrentSession.OrganizationName);

            if (!String.IsNullOrWhiteSpace(appendUsername))
            {
                _header.Text = $"Thanks for signing in, {appendUsername}!";
            }

        }
    }
}
