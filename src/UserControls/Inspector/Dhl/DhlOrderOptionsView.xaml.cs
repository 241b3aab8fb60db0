/*
 * Code-behind for the DHL order options view; its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.Dhl
{
    /// <summary>
    /// Interaction logic for DhlOrderOptionsView.xaml
    /// </summary>
    public partial class DhlOrderOptionsView : UserControl
    {
        public DhlOrderOptionsView()
        {
            InitializeComponent();
        }
    }
}
