/*
 * Code-behind for the Asendia order options view; it only loads the XAML and does not set a
 * DataContext.
 */
using System.Windows.Controls;
using ReadyShipper.ViewModels.Main;

namespace ReadyShipper.UserControls.Inspector.Asendia
{
    /// <summary>
    /// Interaction logic for AsendiaOrderOptionsView.xaml
    /// </summary>
    public partial class AsendiaOrderOptionsView : UserControl
    {
        public AsendiaOrderOptionsView()
        {
            this.InitializeComponent();
        }
    }
}
