/*
 * Information dialog that can be dragged with the left mouse button, hides rather than closes on
 * its yes button, and opens clicked hyperlinks outside the application.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;

namespace ReadyShipper.Windows
{
    public partial class TemplateInfoDialog : ChildWindow
    {

        public TemplateInfoDialog()
        {
            this.InitializeComponent();
            this.MouseDown += (object o, MouseButtonEventArgs e) =>
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    // DragMove throws when the left button is no longer down at the call, so its
                    // exceptions are swallowed.
                    try
                    {
                        this.DragMove();
                    }
                    catch
                    {
                    }
                }
            };
        }

        private void YesButton_OnClick(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // The link's absolute URI is handed to Process.Start, and marking the event handled
            // stops any further handling of the navigation.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }


    }
}
