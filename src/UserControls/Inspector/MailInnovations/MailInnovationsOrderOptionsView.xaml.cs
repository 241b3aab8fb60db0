/*
 * Code-behind for the Mail Innovations order options view. Its constructor only builds the content
 * defined in XAML.
 */
using ReadyShipper.ViewModels.Inspector.Sections;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.MailInnovations
{
    /// <summary>
    /// Interaction logic for MailInnovationsOrderOptionsView.xaml
    /// </summary>
    public partial class MailInnovationsOrderOptionsView : UserControl
    {
        public MailInnovationsOrderOptionsView()
        {
            InitializeComponent();
        }
    }
}
