/*
 * Wraps a Cordage ship-from record for data binding. Identity values come straight from the
 * wrapped object, and each address property reads and writes the address returned by the virtual
 * GetOrderAddress, raising a change notification only when the value actually differs. A separate
 * set of address issue types backs eleven boolean issue flags, and any change to that set
 * re-raises notifications for all of them.
 */
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.Notifications;
using ReadyShipper.Enumerators;
using ReadyShipper.Utils.PropertyNotifiers;
using OrderAddress = com.nortetor.orders.OrderAddress;

namespace ReadyShipper.Model
{
	public class ShipFrom : PropertyNotifier
	{
		/// <summary>
		/// Edits made through the address properties go directly into this object's address;
		/// nothing is buffered in this wrapper.
		/// </summary>
		public com.nortetor.orders.ShipFrom CordageShipFrom { get; }

		/// <summary>
		/// Starts from a newly constructed Cordage ship-from.
		/// </summary>
		public ShipFrom() : this(new com.nortetor.orders.ShipFrom())
		{
		}

		public ShipFrom(com.nortetor.orders.ShipFrom cordageShipFrom)
		{
			CordageShipFrom = cordageShipFrom;
		}

		/// <summary>
		/// Id and Name call toString() with no fallback, unlike the address getters, which pass ""
		/// as the default.
		/// </summary>
		public virtual string Id => CordageShipFrom.getId().toString();
		public virtual string Name => CordageShipFrom.getName().toString();
		public virtual bool IsAlternate => CordageShipFrom.isAlternate();

		/// <summary>
		/// Every address property calls this on each read and write, so a derived class that
		/// overrides it redirects all of them to another address object.
		/// </summary>
		protected virtual com.nortetor.orders.OrderAddress GetOrderAddress()
		{
			return CordageShipFrom.getAddress();
		}

		#region Address fields

		/// <summary>
		/// Each address property follows the same pattern: the getter maps an unset value to "",
		/// and the setter compares against that getter first. So assigning "" to an unset field
		/// writes nothing and raises no notification, leaving the field unset. A real change is
		/// written as DBString.of(value) and then announced.
		/// </summary>
		public string Company
		{
			get => GetOrderAddress().getCompany().toString("");
			set
			{
				if (Company == value)
				{
					return;
				}

				GetOrderAddress().setCompany(DBString.of(value));
				OnPropertyChanged(nameof(Company));
			}
		}

		public string FirstName
		{
			get => GetOrderAddress().getNameFirst().toString("");
			set
			{
				if (FirstName == value)
				{
					return;
				}

				GetOrderAddress().setNameFirst(DBString.of(value));
				OnPropertyChanged(nameof(FirstName));
			}
		}

		public string LastName
		{
			get => GetOrderAddress().getNameLast().toString("");
			set
			{
				if (LastName == value)
				{
					return;
				}

				GetOrderAddress().setNameLast(DBString.of(value));
				OnPropertyChanged(nameof(LastName));
			}
		}

		public string Phone
		{
			get => GetOrderAddress().getPhone().toString("");
			set
			{
				if (Phone == value)
				{
					return;
				}

				GetOrderAddress().setPhone(DBString.of(value));
				OnPropertyChanged(nameof(Phone));
			}
		}

		public string Email
		{
			get => GetOrderAddress().getEmail().toString("");
			set
			{
				if (Email == value)
				{
					return;
				}

				GetOrderAddress().setEmail(DBString.of(value));
				OnPropertyChanged(nameof(Email));
			}
		}

		public string Address1
		{
			get => GetOrderAddress().getAddress1().toString("");
			set
			{
				if (Address1 == value)
				{
					return;
				}

				GetOrderAddress().setAddress1(DBString.of(value));
				OnPropertyChanged(nameof(Address1));
			}
		}

		public string Address2
		{
			get => GetOrderAddress().getAddressApt().toString("");
			set
			{
				if (Address2 == value)
				{
					return;
				}

				GetOrderAddress().setAddressApt(DBString.of(value));
				OnPropertyChanged(nameof(Address2));
			}
		}

		public string City
		{
			get => GetOrderAddress().getCity().toString("");
			set
			{
				if (City == value)
				{
					return;
				}

				GetOrderAddress().setCity(DBString.of(value));
				OnPropertyChanged(nameof(City));
			}
		}

		public string State
		{
			get => GetOrderAddress().getState().toString("");
			set
			{
				if (State == value)
				{
					return;
				}

				GetOrderAddress().setState(DBString.of(value));
				OnPropertyChanged(nameof(State));
			}
		}

		public string PostalCode
		{
			get => GetOrderAddress().getZip().toString("");
			set
			{
				if (PostalCode == value)
				{
					return;
				}

				GetOrderAddress().setZip(DBString.of(value));
				OnPropertyChanged(nameof(PostalCode));
			}
		}

		public string Country
		{
			get => GetOrderAddress().getCountryString().toString("");
			set
			{
				if (Country == value)
				{
					return;
				}

				GetOrderAddress().setCountryString(DBString.of(value));
				OnPropertyChanged(nameof(Country));
			}
		}

		/// <summary>
		/// An unset value reads as false, so assigning false to an unset residential flag writes
		/// nothing and leaves it unset.
		/// </summary>
		public bool IsResidential
		{
			get => GetOrderAddress().getResidential().booleanValue(false);
			set
			{
				if (IsResidential == value)
				{
					return;
				}

				GetOrderAddress().setResidential(DBBoolean.of(value));
				OnPropertyChanged(nameof(IsResidential));
			}
		}

		/// <summary>
		/// The base ship-from reports these fixed values; because they are virtual, derived types
		/// can supply their own.
		/// </summary>
		public virtual bool IsAlwaysReplaceOriginVisible => false;
		public virtual bool IsAlternateVisible => true;
		public virtual bool IsAlwaysReplaceOrigin => false;

		#endregion

		#region Validation issue fields

		/// <summary>
		/// Being a set, adding the same issue twice keeps one entry. Editing an address field does
		/// not remove its issue here; only CleanIssues empties the set.
		/// </summary>
		private readonly HashSet<AddressIssueType> _issues = new HashSet<AddressIssueType>();

		public bool FirstNameIssue => _issues.Contains(AddressIssueType.FirstName);
		public bool LastNameIssue => _issues.Contains(AddressIssueType.LastName);
		public bool CompanyIssue => _issues.Contains(AddressIssueType.Company);
		public bool AddressIssue => _issues.Contains(AddressIssueType.Address);
		public bool Address2Issue => _issues.Contains(AddressIssueType.Address2);
		public bool CityIssue => _issues.Contains(AddressIssueType.City);
		public bool StateIssue => _issues.Contains(AddressIssueType.State);
		public bool PostalCodeIssue => _issues.Contains(AddressIssueType.PostalCode);
		public bool CountryIssue => _issues.Contains(AddressIssueType.Country);
		public bool PhoneIssue => _issues.Contains(AddressIssueType.Phone);
		public bool EmailIssue => _issues.Contains(AddressIssueType.Email);

		public void CleanIssues()
		{
			_issues.Clear();
			RefreshIssueProperties();
		}

		/// <summary>
		/// Raises notifications for every issue flag, not only the one added, so bound views
		/// re-read all flags after each call.
		/// </summary>
		public void AddIssue(AddressIssueType issueType)
		{
			_issues.Add(issueType);
			RefreshIssueProperties();
		}

		/// <summary>
		/// Must name every *Issue property; a flag left out here would not refresh in bound views
		/// when the set changes.
		/// </summary>
		private void RefreshIssueProperties()
		{
			OnPropertyChanged(nameof(FirstNameIssue));
			OnPropertyChanged(nameof(LastNameIssue));
			OnPropertyChanged(nameof(CompanyIssue));
			OnPropertyChanged(nameof(AddressIssue));
			OnPropertyChanged(nameof(Address2Issue));
			OnPropertyChanged(nameof(CityIssue));
			OnPropertyChanged(nameof(StateIssue));
			OnPropertyChanged(nameof(PostalCodeIssue));
			OnPropertyChanged(nameof(CountryIssue));
			OnPropertyChanged(nameof(PhoneIssue));
			OnPropertyChanged(nameof(EmailIssue));
		}

		#endregion
	}
}
