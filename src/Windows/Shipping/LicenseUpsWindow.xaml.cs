/*
 * Dialog that sets DialogResult true when the accept button is clicked and false for any other
 * button using this handler.
 */
using ReadyShipper.Windows;

namespace ReadyShipper.Windows.Shipping
{
    public partial class LicenseUpsWindow : ChildWindow
    {
        public LicenseUpsWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = (sender == this._acceptBtn);
        }
    }
}
