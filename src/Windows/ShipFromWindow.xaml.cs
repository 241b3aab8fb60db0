using System;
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
        private bool _exitOnClose = true;

        public ShipFromWindow(ReadyShipperApplication application)
        {
            _application = application;
            InitializeComponent();

            _shipFromControl.DataContext = DefaultShipFrom.Instance;
            Closed += ShipFromWindow_Closed;
        }

        /// <summary>
        /// Closed without Next, no other window of the program is shown, so the program quits, as
        /// closing the login window does.
        /// </summary>
        private void ShipFromWindow_Closed(object sender, EventArgs e)
        {
            if (_exitOnClose)
            {
                UtilsHelper.Exit();
            }
        }

        /// <summary>
        /// The address is stored in the settings file before the next start-up step replaces
        /// this window.
        /// </summary>
        private void _nextButton_Click(object sender, RoutedEventArgs e)
        {
            Settings7.Instance.Save();
            _exitOnClose = false;
            _application.ShowMainWindow(this);
        }
    }
}
