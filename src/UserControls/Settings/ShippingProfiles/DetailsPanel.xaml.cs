/*
 * Code-behind for a shipping-profile details panel whose only logic passes activation on to its
 * labels-and-forms child control.
 */
using ReadyShipper.Utils;
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Settings.ShippingProfiles
{

    using com.nortetor.cordage.plugins.Label;
    using ViewModels.Settings;

    /// <summary>
    /// Interaction logic for DetailsPanel.xaml
    /// </summary>
    public partial class DetailsPanel : UserControl
    {
        public DetailsPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Callers invoke this when the panel is shown, so that the child control refreshes its
        /// contents.
        /// </summary>
        public void Activated()
        {
            _labelAndFormsControl.Refresh();
        }
    }
}
