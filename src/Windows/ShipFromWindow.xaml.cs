using System.Windows;
using ReadyShipper.App;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;

namespace ReadyShipper.Windows
{
    /// <summary>
    /// First start: asks for the default ship-from address, then goes on with the start-up.
    /// </summary>
    public partial class ShipFromWindow : Window
    {
        private readonly ReadyShipperApplication _application;

        public ShipFromWindow(ReadyShipperApplication application)
        {
            _application = application;
            InitializeComponent();

            _shipFromControl.DataContext = DefaultShipFrom.Instance;
        }

        /// <summary>
        /// The address is stored in the settings file before the next start-up step replaces
        /// this window.
        /// </summary>
        private void _nextButton_Click(object sender, RoutedEventArgs e)
        {
            Settings7.Instance.Save();
            _application.ShowMainWindow(this);
        }
    }
}
