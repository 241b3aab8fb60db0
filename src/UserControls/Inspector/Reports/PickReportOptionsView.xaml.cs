/*
 * Code-behind for the pick report options view; its constructor only loads the XAML-defined
 * content via InitializeComponent.
 */
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.Reports
{
    /// <summary>
    /// Interaction logic for PickReportOptionsView.xaml
    /// </summary>
    public partial class PickReportOptionsView : UserControl
    {
        public PickReportOptionsView()
        {
            InitializeComponent();
        }
    }
}
