/*
 * Code-behind for the packing slip report options that forwards two UI events to the
 * PackingSlipReportViewModel held in DataContext. A click on the reset image calls Reset, and the
 * control becoming visible calls Activated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ReadyShipper.ViewModels.Reports;

namespace ReadyShipper.UserControls.Inspector.Reports
{
    /// <summary>
    /// Interaction logic for PackingSlipReportOptionsView.xaml
    /// </summary>
    public partial class PackingSlipReportOptionsView : UserControl
    {
        /// <summary>
        /// Null when DataContext is unset or of another type, which is why both handlers use
        /// null-conditional calls.
        /// </summary>
        public PackingSlipReportViewModel ViewModel => DataContext as PackingSlipReportViewModel;

        public PackingSlipReportOptionsView()
        {
            InitializeComponent();
        }

        private void ImgResetLastCreatedAtValue_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel?.Reset();
        }

        private void PackingSlipReportOptionsView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hide transitions return here, so Activated runs only when the control turns visible.
            if (e.OldValue == e.NewValue || !(bool) e.NewValue)
            {
                return;
            }

            ViewModel?.Activated();
        }
    }
}
