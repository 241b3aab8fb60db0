/*
 * Binds the window to a confirmation view model, opens links from its text outside the window, and
 * closes on its button.
 */
using ReadyShipper.ViewModels.Settings;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace ReadyShipper.Windows.Settings.NewAccount {
	/// <summary>
	/// Shows the account number of a new Endicia account.
	/// </summary>
	public partial class EndiciaSignUpSuccess : Window {
		public EndiciaSignUpConfirmationViewModel ViewModel { get; }

		public EndiciaSignUpSuccess(EndiciaSignUpConfirmationViewModel viewModel) {
			this.InitializeComponent();
			DataContext = ViewModel = viewModel;

			this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
			// Marking the event handled keeps the hyperlink from trying to navigate on its own.
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}

		private void _close_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}
	}
}
