/*
 * Invisible element, collapsed on construction, that exposes its DataContext as an
 * InspectorViewModel. It raises PropertyChanged for ViewModel whenever DataContext changes, so
 * bindings against ViewModel pick up the new value.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using ReadyShipper.ViewModels.Inspector;

namespace ReadyShipper.UserControls.Inspector
{
	public class InspectorProxyControl : FrameworkElement, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		///     Initializes new instance
		/// </summary>
		public InspectorProxyControl()
		{
			Visibility = Visibility.Collapsed;
			DataContextChanged += InspectorProxyControl_DataContextChanged;
		}

		private void InspectorProxyControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			OnPropertyChanged(nameof(ViewModel));
		}

		/// <summary>
		/// Null when the DataContext is not an InspectorViewModel.
		/// </summary>
		public InspectorViewModel ViewModel => DataContext as InspectorViewModel;

		// Create the OnPropertyChanged method to raise the event
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
