/*
 * Shows a screen-centred confirmation window after a successful sign-up. The window is bound to
 * the confirmation view model that its caller passes in. Hyperlinks open through the shell, and
 * the close button dismisses the window.
 */
using ReadyShipper.ViewModels.Settings;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace ReadyShipper.Windows.Settings.NewAccount {
	/// <summary>
	/// Interaction logic for StampsSignUpSuccess.xaml
	/// </summary>
	public partial class StampsSignUpSuccess : Window {
		private StampsSignUpConfirmationViewModel _viewModel;

		public StampsSignUpConfirmationViewModel ViewModel {
			get { return _viewModel; }
		}

		public StampsSignUpSuccess(StampsSignUpConfirmationViewModel viewModel) {
			this.InitializeComponent();
			DataContext = _viewModel = viewModel;

			this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e) {
			// The absolute URI is handed to Process.Start. Marking the event handled stops the
			// navigation from routing any further.
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}

		private void _close_Click(object sender, RoutedEventArgs e) {
			this.Close();
		}
	}
}
