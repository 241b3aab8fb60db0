/*
 * Code-behind for the general report options view; the constructor only calls InitializeComponent.
 */
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.Reports
{
    public partial class GeneralOptionsView : UserControl
    {
        public GeneralOptionsView()
        {
            InitializeComponent();
        }
    }
}
