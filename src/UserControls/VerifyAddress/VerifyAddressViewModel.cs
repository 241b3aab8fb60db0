/*
 * Holds the orders being verified, the current order and its suggested address, and exposes them
 * as bindable properties for the dialog. Verify asks the order's shipping module for validation
 * suggestions and caches the first one for each order. Select records in SelectedDictionary which
 * address the user picked, and Save copies each recorded address into its order's ship-to fields.
 * Derived flags are refreshed by raising a change notification for every property at the end of
 * each Verify.
 */
using System.Collections.Generic;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.PropertyNotifiers;
using com.nortetor.cordage;
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.shipping;
using com.nortetor.orders;
using CordageOrder = com.nortetor.cordage.orders.OrderBase;

namespace ReadyShipper.UserControls.VerifyAddress
{
	public class VerifyAddressViewModel : PropertyNotifier
	{
		public BulkObservableCollection<Order> Orders;

		private Order _order;

		public OrderAddress SuggestedAddress;

		/// <summary>
		/// Only non-null suggestions are cached, so an order without one is validated again each
		/// time it is shown.
		/// </summary>
		private Dictionary<Order, OrderAddress> _suggestedDictionary = new Dictionary<Order, OrderAddress>();

		private bool _loading;

		public int OrdersCount => Orders?.Count ?? 0;

		public Dictionary<Order, OrderAddress> SelectedDictionary { get; } = new Dictionary<Order, OrderAddress>();


		public Order Order
		{
			get
			{
				return _order;
			}
			set
			{
				if (object.Equals(_order, value))
				{
					return;
				}
				_order = value;
				// These properties depend on Order; the suggestion-based ones are refreshed later,
				// when Verify raises a change for all properties.
				OnPropertyChanged("OrderPosition");
				OnPropertyChanged("ShowSelectShipViaMessage");
				OnPropertyChanged("ShowNoSuggestedAddressLabel");
				OnPropertyChanged("Order");
			}
		}

		public int OrderPosition
		{
			get
			{
				if (Orders == null || Order == null)
				{
					return 0;
				}
				// The position is 1-based: the first order is 1, and an order missing from Orders
				// gives IndexOf -1, so 0.
				return Orders.IndexOf(Order) + 1;
			}
		}

		public string SuggestedAddress1
		{
			get
			{
				if (SuggestedAddress == null)
				{
					return "";
				}
				return CordageExtensions.safeToString(SuggestedAddress.getAddress1(), "");
			}
		}

		public string SuggestedAddress2
		{
			get
			{
				if (SuggestedAddress == null)
				{
					return "";
				}
				return CordageExtensions.safeToString(SuggestedAddress.getAddressApt(), "");
			}
		}

		public string SuggestedCity
		{
			get
			{
				if (SuggestedAddress == null)
				{
					return "";
				}
				return CordageExtensions.safeToString(SuggestedAddress.getCity(), "");
			}
		}

		public string SuggestedState
		{
			get
			{
				if (SuggestedAddress == null)
				{
					return "";
				}
				return CordageExtensions.safeToString(SuggestedAddress.getState(), "");
			}
		}

		public string SuggestedZip
		{
			get
			{
				if (SuggestedAddress == null)
				{
					return "";
				}
				return CordageExtensions.safeToString(SuggestedAddress.getZip(), "");
			}
		}

		public string SuggestedCountry
		{
			get
			{
				if (SuggestedAddress == null)
				{
					return "";
				}
				return CordageExtensions.safeToString(SuggestedAddress.getCountryString(), "");
			}
		}

		public bool Loading
		{
			get
			{
				return _loading;
			}
			set
			{
				if (_loading == value)
				{
					return;
				}
				_loading = value;
				// The label depends on Loading, so its change is raised too.
				OnPropertyChanged("ShowNoSuggestedAddressLabel");
				OnPropertyChanged("Loading");
			}
		}

		public bool HasSuggestedAddress => SuggestedAddress != null;

		public bool ShowSelectShipViaMessage
		{
			get
			{
				// True only when the order lacks a ship via and validation gave no suggestion.
				if (Order != null && Order.ShipVia.IsEmptyOrNA)
				{
					return !HasSuggestedAddress;
				}
				return false;
			}
		}

		public bool ShowNoSuggestedAddressLabel
		{
			get
			{
				if (!Loading && !HasSuggestedAddress)
				{
					// The two messages never show together: with no suggestion and nothing
					// loading, the label appears only when the ship-via message does not.
					return !ShowSelectShipViaMessage;
				}
				return false;
			}
		}

		public string SuggestedButtonText
		{
			get
			{
				if (!HasSuggestedAddress)
				{
					return "Edit address";
				}
				return "Use this address";
			}
		}

		public void SetOrderAt(int index)
		{
			// An out-of-range index clears Order instead of throwing.
			if (Orders == null || OrdersCount == 0 || index < 0 || index >= OrdersCount)
			{
				Order = null;
			}
			else
			{
				Order = Orders[index];
			}
		}

		public void Verify()
		{
			if (Order == null)
			{
				SuggestedAddress = null;
				OnPropertyChanged(null);
				return;
			}
			SuggestedAddress = null;
			// A cached suggestion skips revalidation; on a miss, TryGetValue leaves
			// SuggestedAddress null.
			if (_suggestedDictionary.TryGetValue(Order, out SuggestedAddress) && SuggestedAddress != null)
			{
				OnPropertyChanged(null);
				return;
			}
			try
			{
				// Validation runs synchronously here, and the finally block resets Loading even if
				// ValidateAddress throws.
				Loading = true;
				OrderAddressValidationResult orderAddressValidationResult = ValidateAddress();
				if (!orderAddressValidationResult.getSuggestions().isEmpty())
				{
					// Only the first suggestion is kept.
					SuggestedAddress = (OrderAddress)orderAddressValidationResult.getSuggestions().get(0);
					_suggestedDictionary[ValidationHelper.CheckNotNull<Order>(Order, null, "Verify")] = SuggestedAddress;
				}
			}
			finally
			{
				Loading = false;
			}
			OnPropertyChanged(null);
		}

		public virtual OrderAddressValidationResult ValidateAddress()
		{
			if (Order == null)
			{
				return new OrderAddressValidationResult();
			}
			// Uses the shipping module chosen for this order, passing the order's shipping address
			// and the advanced address validation setting.
			return CoreShipHandler.getShippingModuleForOrder(Order.CordageOrder).validateAddress(Order.CordageOrder, ((CordageOrder)Order.CordageOrder).getShippingAddress(), Settings7.Instance.AdvancedAddressValidation);
		}

		public void Save()
		{
			foreach (KeyValuePair<Order, OrderAddress> item in SelectedDictionary)
			{
				item.Key.ShipToAddress1 = item.Value.getAddress1()!.ToString();
				item.Key.ShipToAddress2 = item.Value.getAddressApt()!.ToString();
				item.Key.ShipToCity = item.Value.getCity()!.ToString();
				item.Key.ShipToCountry = item.Value.getCountryString()!.ToString();
				item.Key.ShipToState = item.Value.getState()!.ToString();
				item.Key.ShipToZip = item.Value.getZip()!.ToString();
			}
		}

		public void Select(OrderAddress address)
		{
			if (Order == null)
			{
				return;
			}
			// A null or empty address removes the order's entry, so Save leaves the order's
			// original address untouched.
			if (address == null || address.isEmpty())
			{
				SelectedDictionary.Remove(Order);
			}
			else
			{
				SelectedDictionary[Order] = address;
			}
		}
	}
}
