/*
 * Code-behind that does no more than build the XAML-defined SmartPost box options content when
 * constructed.
 */
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.FedexSmartPost
{
    /// <summary>
    /// Interaction logic for FedExSmartPostBoxOptionsView.xaml
    /// </summary>
    public partial class FedexSmartPostBoxOptionsView : UserControl
    {
        public FedexSmartPostBoxOptionsView()
        {
            InitializeComponent();
        }
    }
}
