/*
 * Code-behind for a WPF user control that only loads its XAML markup and adds no behavior of its
 * own.
 */
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.UserControls.Inspector;

namespace ReadyShipper.UserControls.Inspector.Fedex
{
    /// <summary>
    /// Interaction logic for FedexOrderOptionsView.xaml
    /// </summary>
    public partial class FedexOrderOptionsView : UserControl
    {
        public FedexOrderOptionsView()
        {
            // Builds the element tree from the XAML; named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
