/*
 * Code-behind for an EasyPost order options user control; its constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.EasyPost
{
    public partial class EasyPostOrderOptionsView : UserControl
    {
        public EasyPostOrderOptionsView()
        {
            InitializeComponent();
        }
    }
}
