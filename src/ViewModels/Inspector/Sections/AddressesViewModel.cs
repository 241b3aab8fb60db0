/*
 * Exposes one of an order's addresses as bindable properties, chosen by AddressType. Each property
 * passes its own name through CallerMemberName to GetAddressValue or SetAddressValue, which look
 * up that name in a static table and pick the concrete order property for the current address type
 * before calling the base GetValue or SetValue. The table is filled once by the static
 * constructor, so it is complete before any instance reads it. Most text setters also raise a
 * change notification for a related "Is...Set" flag, so bindings re-read that flag after the text
 * changes.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
	/// <summary>
	///     View model with values of one of the order's addresses
	/// </summary>
	public class AddressesViewModel : InspectorOrderSectionViewModel
	{
		/// <summary>
		/// Pairs a generic property name with the concrete order property names, one for each
		/// address type.
		/// </summary>
		private class AddressProperty
		{
			public string Name { get; set; }
			/// <summary>
			/// Indexed by the integer value of AddressType, in the order ship-to, bill-to,
			/// ship-from, alternate ship-from, so this order must match the enum's values.
			/// </summary>
			public readonly string[] PropertyNames = new string[4];

			public AddressProperty(string name, string shipTo, string billTo, string shipFrom, string alternateShipFrom)
			{
				Name               = name;
				PropertyNames[0]   = shipTo;
				PropertyNames[1]   = billTo;
				PropertyNames[2]   = shipFrom;
				PropertyNames[3]   = alternateShipFrom;
			}
		}

		/// <summary>
		/// Shared by every instance and keyed by the C# property name that CallerMemberName
		/// supplies; a property missing from it makes the lookup throw KeyNotFoundException.
		/// </summary>
		private static Dictionary<string, AddressProperty> _propertyDictionary = new Dictionary<string, AddressProperty>();
		
		static AddressesViewModel()
		{
			FillAddressPropertyDictionary();
		}

		/// <summary>
		/// Kept only in this view model and not written to any order.
		/// </summary>
		private bool _isVisible = true;

		public AddressType AddressType { get; }

		public string AddressTypeHeader => AddressType.GetDescription();

		public string Company
		{
			get => GetAddressValue<string>();
			set
			{
				// Returning early when the value is unchanged skips both the write and the
				// notifications.
				if (string.Equals(Company, value))
					return;

				SetAddressValue(value);
				// The flag is read back from the order, so a new company value may change it, and
				// bound views need to query it again.
				OnPropertyChanged(nameof(IsCompanySet));
				OnPropertyChanged();
			}
		}

		public bool IsCompanySet
		{
			get => GetAddressValue<bool>();
			set
			{
				if (IsCompanySet == value)
					return;

				OnPropertyChanged();
			}
		}

		public string Name
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(Name, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsNameSet));
				OnPropertyChanged();
			}
		}

		public bool IsNameSet
		{
			get => GetAddressValue<bool>();
			set
			{
				if (IsNameSet == value)
					return;

				OnPropertyChanged();
			}
		}

		public bool IsAddressSet
		{
			get => GetAddressValue<bool>();
			set
			{
				if (IsAddressSet == value)
					return;

				OnPropertyChanged();
			}
		}

		public string Address
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(Address, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsAddressSet));
				OnPropertyChanged();
			}
		}

		public string Address2
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(Address2, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsAddressSet));
				OnPropertyChanged();
			}
		}

		public string City
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(City, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsAddressSet));
				OnPropertyChanged();
			}
		}

		public bool IsCitySet
		{
			get => GetAddressValue<bool>();
			set
			{
				if (IsCitySet == value)
					return;

				OnPropertyChanged();
			}
		}

		public string State
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(State, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsAddressSet));
				OnPropertyChanged();
			}
		}

		public string PostalCode
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(PostalCode, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged();
			}
		}

		public string Country
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(Country, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsAddressSet));
				OnPropertyChanged();
			}
		}

		public bool IsContactSet
		{
			get => GetAddressValue<bool>();
			set
			{
				if (IsContactSet == value)
					return;

				OnPropertyChanged();
			}
		}

		public string Phone
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(Phone, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsContactSet));
				OnPropertyChanged();
			}
		}

		public string Email
		{
			get => GetAddressValue<string>();
			set
			{
				if (string.Equals(Email, value))
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsContactSet));
				OnPropertyChanged();
			}
		}

		public bool IsResidentialSet
		{
			get => GetAddressValue<bool>();
			set
			{
				if (IsResidentialSet == value)
					return;

				OnPropertyChanged();
			}
		}
		public bool IsResidential
		{
			get => GetAddressValue<bool>();
			set
			{
				if (IsResidential == value)
					return;

				SetAddressValue(value);
				OnPropertyChanged(nameof(IsResidentialSet));
				OnPropertyChanged();
			}
		}
		public bool IsVisible
		{
			get => _isVisible;
			set
			{
				if (_isVisible == value)
					return;

				_isVisible = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Evaluated on each read and never announced through a change notification. The alternate
		/// ship-from section is always disabled. The ship-from section is disabled only when
		/// AlwaysOverrideShipOrigin is on and an ActiveShipOrigin exists. Every other address type
		/// is always enabled.
		/// </summary>
		public bool IsEnabled => AddressType != AddressType.AlternateShipFrom && (AddressType != AddressType.ShipFrom || !Settings7.Instance.AlwaysOverrideShipOrigin || Settings7.Instance.ActiveShipOrigin == null);

		/// <summary>
		/// Calls the base constructor with no orders or issues; CreateTestAddressViewModel uses
		/// this constructor.
		/// </summary>
		public AddressesViewModel( AddressType addressType = AddressType.ShipTo )
		{
			AddressType = addressType;
		}

		/// <summary>
		/// The base class receives the orders and issues that GetValue and SetValue work against.
		/// </summary>
		public AddressesViewModel(BulkObservableCollection<Order> orders, AddressType addressType, ConcurrentBulkObservableCollection<IssueRootViewModel> issues) : base(orders, issues)
		{
			AddressType = addressType;
		}

		private static void AddAddressProperty(string name, string shipToName, string billToName, string shipFrom, string alternateShipFrom)
		{
			// Dictionary.Add throws ArgumentException if the same generic name is added twice.
			_propertyDictionary.Add(name, new AddressProperty(name, shipToName, billToName, shipFrom, alternateShipFrom));
		}

		/// <summary>
		/// Each key must exactly match a property name in this class. The concrete names need not
		/// match the key, as with PostalCode, which maps to the Zip fields.
		/// </summary>
		private static void FillAddressPropertyDictionary()
		{
			AddAddressProperty("Company", 
				"ShipToCompany", "BillToCompany", "ShipFromCompany", "AlternateShipFromCompany");
			AddAddressProperty("IsCompanySet", 
				"ShipToIsCompanySet", "BillToIsCompanySet", "ShipFromIsCompanySet", "AlternateShipFromIsCompanySet");
			AddAddressProperty("Name", 
				"ShipToName", "BillToName", "ShipFromName", "AlternateShipFromName");
			AddAddressProperty("IsNameSet", 
				"ShipToIsNameSet", "BillToIsNameSet", "ShipFromIsNameSet", "AlternateShipFromIsNameSet");
			AddAddressProperty("Address", 
				"ShipToAddress1", "BillToAddress1", "ShipFromAddress1", "AlternateShipFromAddress1");
			AddAddressProperty("IsAddressSet", 
				"ShipToIsAddressSet", "BillToIsAddressSet", "ShipFromIsAddressSet", "AlternateShipFromIsAddressSet");
			AddAddressProperty("Address2", 
				"ShipToAddress2", "BillToAddress2", "ShipFromAddress2", "AlternateShipFromAddress2");
			AddAddressProperty("City", 
				"ShipToCity", "BillToCity", "ShipFromCity", "AlternateShipFromCity");
			AddAddressProperty("IsCitySet", 
				"ShipToIsCitySet", "BillToIsCitySet", "ShipFromIsCitySet", "AlternateShipFromIsCitySet");
			AddAddressProperty("State", 
				"ShipToState", "BillToState", "ShipFromState", "AlternateShipFromState");
			AddAddressProperty("PostalCode", 
				"ShipToZip", "BillToZip", "ShipFromZip", "AlternateShipFromZip");
			AddAddressProperty("Country", 
				"ShipToCountry", "BillToCountry", "ShipFromCountry", "AlternateShipFromCountry");
			AddAddressProperty("Phone", 
				"ShipToPhone", "BillToPhone", "ShipFromPhone", "AlternateShipFromPhone");
			AddAddressProperty("Email", 
				"ShipToEmail", "BillToEmail", "ShipFromEmail", "AlternateShipFromEmail");
			AddAddressProperty("IsContactSet", 
				"ShipToIsContactSet", "BillToIsContactSet", "ShipFromIsContactSet", "AlternateShipFromIsContactSet");
			AddAddressProperty("IsResidential", 
				"ShipToResidential", "BillToResidential", "ShipFromResidential", "AlternateShipFromResidential");
			AddAddressProperty("IsResidentialSet", 
				"ShipToIsResidentialSet", "BillToIsResidentialSet", "ShipFromIsResidentialSet", "AlternateShipFromIsResidentialSet");
		}

		private T GetAddressValue<T>([CallerMemberName] string propertyName = "") where T : System.IConvertible, System.IComparable
		{
			// For example, when AddressType has the integer value 2, the Company getter passes
			// "Company", and this line resolves it to "ShipFromCompany".
			var name = _propertyDictionary[propertyName].PropertyNames[(int) AddressType];
			// Passes the concrete order property name and also the generic view-model name to the
			// base class.
			return GetValue<T>(name, propertyName);
		}

		private void SetAddressValue<T>(T value, [CallerMemberName] string propertyName = "") where T : System.IConvertible, System.IComparable
		{
			var name = _propertyDictionary[propertyName].PropertyNames[(int) AddressType];
			// Writes through the base class under the resolved concrete name. The caller raises
			// its own notifications afterwards.
			SetValue(value, name);
		}

		/// <summary>
		/// Builds an instance without orders and with sample values. The object initializer runs
		/// each property setter, so the values go through SetAddressValue.
		/// </summary>
		public static AddressesViewModel CreateTestAddressViewModel(AddressType addressType = AddressType.ShipTo, 
			string company = "Sample Shipping Co", string name = "Jane Sample")
		{
			return new AddressesViewModel(addressType)
			{
				Company = company,
				Name = name,               
				Address = "100 Sample Street",
				City = "San Francisco",
				State = "CA",
				PostalCode = "87662",
				Country = "United States",
				Phone = "555 - 010 - 0100",
				Email = "support@shipping.example",
				IsResidential = true
			};
		}

		/// <summary>
		/// Shows the alternate ship-from section only when the destination equals "FedEx" exactly,
		/// using a case-sensitive ordinal comparison. Every other address type is always made
		/// visible.
		/// </summary>
		public void OnShipViaNav(string destination)
		{
			IsVisible = AddressType != AddressType.AlternateShipFrom || "FedEx".Equals(destination);
		}

		protected override bool HasProperty(string propertyName)
		{
			// Also reports the address type's enum name, such as "ShipTo", as a property this
			// section has, and defers every other name to the base class.
			return propertyName == AddressType.ToString() || base.HasProperty(propertyName);
		}
	}
}
