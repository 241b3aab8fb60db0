/*
 * Builds the view, then makes both ready-time controls format and parse values with invariant
 * culture, ignoring regional settings.
 */
using System.Globalization;

namespace ReadyShipper.UserControls.Inspector.UPS
{
    public partial class UpsSurePostOrderOptionsView
    {
        public UpsSurePostOrderOptionsView()
        {
            InitializeComponent();
            // Runs after InitializeComponent so these controls are set up first.
            _earliestTimeReady.CultureInfo = CultureInfo.InvariantCulture;
            _latestTimeReady.CultureInfo = CultureInfo.InvariantCulture;
        }
    }
}
