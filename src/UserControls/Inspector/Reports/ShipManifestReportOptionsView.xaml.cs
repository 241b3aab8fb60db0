/*
 * Code-behind for the ship manifest report options view; its constructor only loads the
 * XAML-defined content through InitializeComponent.
 */
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.Reports
{
    /// <summary>
    /// Interaction logic for ShipManifestReportOptionsView.xaml
    /// </summary>
    public partial class ShipManifestReportOptionsView : UserControl
    {
        public ShipManifestReportOptionsView()
        {
            InitializeComponent();
        }
    }
}
