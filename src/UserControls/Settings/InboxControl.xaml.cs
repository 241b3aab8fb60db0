/*
 * Code-behind for an inbox settings panel that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Settings
{
    public partial class InboxControl : DockPanel
    {
        public InboxControl()
        {
            InitializeComponent();
        }
    }
}
