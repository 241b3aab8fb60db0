/*
 * Footer of the import wizard. Continue raises OnContinueClicked with a CancelEventArgs, and
 * ImportOrderWindow goes to the next wizard page unless a handler cancels. Copy only raises
 * OnCopyClicked.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Windows.Import;

namespace ReadyShipper.UserControls.Import
{
    /// <summary>
    /// Interaction logic for NavigationControl.xaml
    /// </summary>
    public partial class NavigationControl : UserControl
    {
        public NavigationControl()
        {
            this.InitializeComponent();
        }

        public event EventHandler<CancelEventArgs> OnCopyClicked;

        public event EventHandler<CancelEventArgs> OnContinueClicked;

        /// <summary>
        /// Any handler that sets Cancel stops navigation. With no subscribers, the wizard always
        /// moves on.
        /// </summary>
        private void btnContinueClick(object sender, RoutedEventArgs e)
        {
            var args = new CancelEventArgs();
            this.OnContinueClicked?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }

            ImportOrderWindow.Instance.NavigateToNextWizardPage();
        }

        /// <summary>
        /// The Cancel value of these args is never read after the event, so it has no effect on
        /// this control.
        /// </summary>
        private void btnCopyClick(object sender, RoutedEventArgs e)
        {
            this.OnCopyClicked?.Invoke(this, new CancelEventArgs());
        }
    }
}
