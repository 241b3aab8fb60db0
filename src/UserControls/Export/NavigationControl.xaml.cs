/*
 * Footer of the export wizard. A Continue click lets subscribers veto moving on through a
 * CancelEventArgs; otherwise ExportOrderWindow advances to its next wizard page.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Windows.Export;

namespace ReadyShipper.UserControls.Export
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

        public event EventHandler<CancelEventArgs> OnContinueClicked;

        /// <summary>
        /// Any handler that sets Cancel stops navigation. With no subscribers, Cancel stays false
        /// and the wizard moves on.
        /// </summary>
        private void btnContinueClick(object sender, RoutedEventArgs e)
        {
            var args = new CancelEventArgs();
            this.OnContinueClicked?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }

            ExportOrderWindow.Instance.NavigateToNextWizardPage();
        }
    }
}
