/*
 * Code-behind that only builds the XAML-defined UPS box options content.
 */
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.UPS
{
    /// <summary>
    /// Interaction logic for UpsBoxOptionsView.xaml
    /// </summary>
    public partial class UpsBoxOptionsView : UserControl
    {
        public UpsBoxOptionsView()
        {
            InitializeComponent();
        }
    }
}
