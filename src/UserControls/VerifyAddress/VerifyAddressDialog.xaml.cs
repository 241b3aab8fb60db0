/*
 * Steps through a list of orders and shows each order's ship-to address beside the first
 * address-validation suggestion, highlighting the fields that differ. For each order the user can
 * accept the suggestion or keep the original. When there is no suggestion, the user can instead
 * jump to the order's city field in the inspector. Each choice is recorded in the view model and
 * moves on to the next order, and the window closes after the last one. Recorded choices are
 * written to the orders only when the window closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Inspector;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Main;
using com.nortetor.cordage;
using com.nortetor.orders;

namespace ReadyShipper.UserControls.VerifyAddress
{
	/// <summary>
	/// Interaction logic for VerifyAddressDialog.xaml
	/// </summary>
	public partial class VerifyAddressDialog : BaseWindow
	{
		public IInspectorControlView InspectorControl;

		public VerifyAddressViewModel ViewModel
		{
			get
			{
				// The constructor reads this right after InitializeComponent, so DataContext must
				// already hold a VerifyAddressViewModel by then.
				return ValidationHelper.CheckNotNull<VerifyAddressViewModel>((DataContext as VerifyAddressViewModel)!, null, "ViewModel");
			}
		}

		public VerifyAddressDialog(BulkObservableCollection<Order> orders, IInspectorControlView inspectorControl)
		{
			InitializeComponent();
			InspectorControl = inspectorControl;
			ViewModel.Orders = orders;
			// First throws on an empty collection, so at least one order is required.
			ViewModel.Order = orders.First<Order>();
			Verify();
			// Choices reach the orders only here, on close, and that includes the close done by
			// NavigateToInspector.
			Closed += delegate(object sender, EventArgs args)
			{
				ViewModel.Save();
			};
		}

		private void _buttonLeft_Click(object sender, MouseButtonEventArgs e)
		{
			// OrderPosition is 1-based: position 3 gives index 1, and position 1 gives Max(0, 1) -
			// 1 = index 0, so the first order is never passed.
			ViewModel.SetOrderAt(Math.Max(ViewModel.OrderPosition - 1, 1) - 1);
			Verify();
		}

		private void _buttonRight_Click(object sender, MouseButtonEventArgs e)
		{
			// Position 3 of 3 gives Min(4, 3) - 1 = index 2, so the last order stays selected.
			ViewModel.SetOrderAt(Math.Min(ViewModel.OrderPosition + 1, ViewModel.OrdersCount) - 1);
			Verify();
		}

		private void SuggestedButton_OnClick(object sender, RoutedEventArgs e)
		{
			if (!ViewModel.HasSuggestedAddress)
			{
				NavigateToInspector();
				return;
			}
			ViewModel.Select(ViewModel.SuggestedAddress);
			NextOrClose();
		}

		private void NextOrClose()
		{
			if (ViewModel.OrderPosition >= ViewModel.OrdersCount)
			{
				Close();
				return;
			}
			// Passes null arguments because the handler ignores them.
			_buttonRight_Click(null, null);
		}

		private async void NavigateToInspector()
		{
			Close();
			MainWindow.Instance.ViewModel.Selection.Clear();
			await MainWindow.Instance.SelectOrderAsync(ViewModel.Order);
			InspectorControl.GoToAddressField(AddressType.ShipTo, OrderAddressFieldDescriptions.cityFieldDescription.getDbColumn());
		}

		private void OriginalButton_OnClick(object sender, RoutedEventArgs e)
		{
			ViewModel.Select(null);
			NextOrClose();
		}

		private void Verify()
		{
			ViewModel.Verify();
			if (ViewModel.SuggestedAddress == null || ViewModel.SuggestedAddress.isEmpty() || ViewModel.Order == null)
			{
				return;
			}
			Highlight(ViewModel.SuggestedAddress1, ViewModel.Order.ShipToAddress1, Address1Control);
			Highlight(ViewModel.SuggestedAddress2, ViewModel.Order.ShipToAddress2, Address2Control);
			Highlight(ViewModel.SuggestedCity, ViewModel.Order.ShipToCity, CityControl);
			Highlight(ViewModel.SuggestedZip, ViewModel.Order.ShipToZip, ZipControl);
			Highlight(ViewModel.SuggestedState, ViewModel.Order.ShipToState, StateControl);
			Highlight(ViewModel.SuggestedCountry, ViewModel.Order.ShipToCountry, CountryControl);
		}

		private void Highlight(string suggestedValue, string originalValue, Inline inline)
		{
			inline.Background = null;
			// Blank values and case-only differences are not marked: "Main St" against "MAIN ST"
			// stays plain, while "Main St" against "Main Street" turns light blue.
			if (string.IsNullOrEmpty(suggestedValue) || string.IsNullOrEmpty(originalValue) || suggestedValue.Equals(originalValue, StringComparison.OrdinalIgnoreCase))
			{
				return;
			}
			inline.Background = Brushes.LightBlue;
		}
	}
}
