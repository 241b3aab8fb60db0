/*
 * Code-behind for the FedEx box options view; its constructor only loads the XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.Fedex
{
    /// <summary>
    /// Interaction logic for FedexBoxOptionsView.xaml
    /// </summary>
    public partial class FedexBoxOptionsView : UserControl
    {
        public FedexBoxOptionsView()
        {
            InitializeComponent();
        }
    }
}
