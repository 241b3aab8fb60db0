/*
 * Holds one order being built by hand and exposes its ship-to address, carrier, service,
 * packaging, weight and items as bindable properties that write straight into that order. Each
 * setter returns early when the value is unchanged, then raises its own change and its Is…Set
 * flag. The constructor subscribes the view model to its own PropertyChanged, so changes cascade:
 * Country or a full refresh re-raises the carrier list and ShipVia, ShipVia rebuilds the service
 * list, ShipType re-raises the package types, and ShipFrom copies the sender address into the
 * order. GetNewOrder stamps ids, times and statuses, and ResetNewOrder starts over with a fresh
 * order holding one box.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using com.nortetor.cordage.config;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.readycloud;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;
using org.apache.commons.lang3.tuple;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Constants;
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.Main;
using java.lang;
using Order = com.nortetor.cordage.orders.Order;
using OrderItem = com.nortetor.cordage.orders.OrderItem;
using Product = com.nortetor.cordage.readycloud.Product;
using ShipFrom = ReadyShipper.Model.ShipFrom;

namespace ReadyShipper.ViewModels.MakeLabel
{
	public class MakeLabelViewModel : PropertyNotifier
	{
		/// <summary>
		/// Starts as a bare order so ResetNewOrder's first reads of Country and ShipType have an
		/// order to read; ResetNewOrder then replaces it.
		/// </summary>
		private Order _newOrder = new Order();
		/// <summary>
		/// Placeholder until the generator supplies a pair; GetNewOrder uses the left side as the
		/// id string and the right side, cast to Long, as the numeric order number.
		/// </summary>
		private Pair _newId = new ImmutablePair("N/A", 0L);
		
		public Order NewOrder
		{
			get { return _newOrder; }
		}
		
		public List<string> ShipViaList
		{
			// Rebuilt on every read from the DefaultShipFrom country, not from the order's
			// Country; the handler re-raises it so bindings read it again.
			get { return Shippers.GetDefaultCompanies(DefaultShipFrom.Instance.GetCountry()).Values.ToList(); }
		}

		/// <summary>
		/// Replaced, not mutated, when ShipVia changes; while it is empty ShipType reads null.
		/// </summary>
		private List<ShipTypeOption> _shipTypeList = new List<ShipTypeOption>();
		public List<ShipTypeOption> ShipTypeList
		{
			get { return _shipTypeList; }
		}

		public List<string> PackageTypeList
		{
			get { return GetPackageTypeList(_newOrder); }
		}

		private ObservableCollection<string> _packagingNames = new ObservableCollection<string>();

		public ObservableCollection<string> PackagingNames
		{
			get { return _packagingNames; }
			set
			{
				if (Equals(_packagingNames, value)) return;
				_packagingNames = value;
				OnPropertyChanged(nameof(PackagingNames));
			}
		}

		public ObservableCollection<ShipFrom> ShipFromList
		{
			get { return Settings7.Instance.ShipFromAddresses; }
		}

		public ObservableCollection<string> ProductsSKUs
		{
			get
			{
				// Uses only the first product type from the main window; First throws if that list
				// is empty, and a new collection is built on each read.
				return new ObservableCollection<string>(MainWindow.Instance.ViewModel.ProductTypes.First().Products
				.Select((model, i) => model.PartNumber).ToList());
			}
		}

		public string Company
		{
			get { return _newOrder.getShippingAddress().getCompany().safeToString(); }
			set
			{
				// Compares against the getter's converted value, so writing the text already shown
				// is a no-op; the Is…Set flag is raised before the value itself, and every address
				// field below follows this pattern.
				if (Equals(Company, value)) return;
				_newOrder.getShippingAddress().setCompany(DBString.of(value));
				OnPropertyChanged(nameof(IsCompanySet));
				OnPropertyChanged(nameof(Company));
			}
		}

		public bool IsCompanySet
		{
			get { return !string.IsNullOrEmpty(Company); }
		}

		public string Name
		{
			get { return _newOrder.getShippingAddress().getName().safeToString(); }
			set
			{
				if (Equals(Name, value)) return;
				_newOrder.getShippingAddress().setName(DBString.of(value));
				OnPropertyChanged(nameof(IsNameSet));
				OnPropertyChanged(nameof(Name));
			}
		}

		public bool IsNameSet
		{
			get { return !string.IsNullOrEmpty(Name); }
		}

		public string Address
		{
			get { return _newOrder.getShippingAddress().getAddress1().safeToString(); }
			set
			{
				if (Equals(Address, value)) return;
				_newOrder.getShippingAddress().setAddress1(DBString.of(value));
				OnPropertyChanged(nameof(IsAddressSet));
				OnPropertyChanged(nameof(Address));
			}
		}

		public bool IsAddressSet
		{
			get { return !string.IsNullOrEmpty(Address); }
		}

		public string Address2
		{
			get { return _newOrder.getShippingAddress().getAddressApt().safeToString(); }
			set
			{
				if (Equals(Address2, value)) return;
				_newOrder.getShippingAddress().setAddressApt(DBString.of(value));
				OnPropertyChanged(nameof(IsAddress2Set));
				OnPropertyChanged(nameof(Address2));
			}
		}

		public bool IsAddress2Set
		{
			get { return !string.IsNullOrEmpty(Address2); }
		}

		public string City
		{
			get { return _newOrder.getShippingAddress().getCity().safeToString(); }
			set
			{
				if (Equals(City, value)) return;
				_newOrder.getShippingAddress().setCity(DBString.of(value));
				OnPropertyChanged(nameof(IsCitySet));
				OnPropertyChanged(nameof(City));
			}
		}

		public bool IsCitySet
		{
			get { return !string.IsNullOrEmpty(City); }
		}

		public string State
		{
			get { return _newOrder.getShippingAddress().getState().safeToString(); }
			set
			{
				if (Equals(State, value)) return;
				_newOrder.getShippingAddress().setState(DBString.of(value));
				OnPropertyChanged(nameof(IsStateSet));
				OnPropertyChanged(nameof(State));
			}
		}

		public bool IsStateSet
		{
			get { return !string.IsNullOrEmpty(State); }
		}

		public string PostalCode
		{
			get { return _newOrder.getShippingAddress().getZip().safeToString(); }
			set
			{
				if (Equals(PostalCode, value)) return;
				_newOrder.getShippingAddress().setZip(DBString.of(value));
				OnPropertyChanged(nameof(IsPostalCodeSet));
				OnPropertyChanged(nameof(PostalCode));
			}
		}

		public bool IsPostalCodeSet
		{
			get { return !string.IsNullOrEmpty(PostalCode); }
		}

		public string Country
		{
			get { return _newOrder.getShippingAddress().getCountryString().safeToString(); }
			set
			{
				if (Equals(Country, value)) return;
				// The handler reacts to this name by re-raising ShipViaList and ShipVia.
				_newOrder.getShippingAddress().setCountryString(DBString.of(value));
				OnPropertyChanged(nameof(IsCountrySet));
				OnPropertyChanged(nameof(Country));
			}
		}

		public bool IsCountrySet
		{
			get { return !string.IsNullOrEmpty(Country); }
		}

		public string Phone
		{
			get { return _newOrder.getShippingAddress().getPhone().safeToString(); }
			set
			{
				if (Equals(Phone, value)) return;
				_newOrder.getShippingAddress().setPhone(DBString.of(value));
				OnPropertyChanged(nameof(IsPhoneSet));
				OnPropertyChanged(nameof(Phone));
			}
		}

		public bool IsPhoneSet
		{
			get { return !string.IsNullOrEmpty(Phone); }
		}

		public string Email
		{
			get { return _newOrder.getShippingAddress().getEmail().safeToString(); }
			set
			{
				if (Equals(Email, value)) return;
				_newOrder.getShippingAddress().setEmail(DBString.of(value));
				OnPropertyChanged(nameof(IsEmailSet));
				OnPropertyChanged(nameof(Email));
			}
		}

		public bool IsEmailSet
		{
			get { return !string.IsNullOrEmpty(Email); }
		}

		public bool IsResidential
		{
			// An unset residential value reads as false.
			get { return _newOrder.getShippingAddress().getResidential().booleanValue(false); }
			set
			{
				if (IsResidential == value) return;
				_newOrder.getShippingAddress().setResidential(DBBoolean.of(value));
				OnPropertyChanged(nameof(IsResidential));
			}
		}

		/// <summary>
		/// Returns true whatever the state, so the residential field is never reported as missing.
		/// </summary>
		public bool IsIsResidentialSet
		{
			get { return true; }
		}

		/// <summary>
		/// Held apart from the order; GetNewOrder copies it into the order id.
		/// </summary>
		private string _fullOrderNumber;
		public string FullOrderNumber
		{
			get { return _fullOrderNumber; }
			set
			{
				if (Equals(_fullOrderNumber, value)) return;
				_fullOrderNumber = value;
				OnPropertyChanged(nameof(IsFullOrderNumberSet));
				OnPropertyChanged(nameof(FullOrderNumber));
			}
		}

		public bool IsFullOrderNumberSet
		{
			// Whitespace-only counts as unset, matching GetNewOrder's fallback to the generated
			// id.
			get { return !string.IsNullOrWhiteSpace(FullOrderNumber); }
		}

		public string ShipVia
		{
			// Reads the effective ship-via from CoreOrderService, which can differ from the value
			// stored on the order, and the setter compares against this effective value.
			get { return CoreOrderService.getEffectiveShipVia(_newOrder).safeToString(); }
			set
			{
				if (Equals(ShipVia, value)) return;
				_newOrder.setShipVia(DBString.of(value));
				OnPropertyChanged(nameof(IsShipViaSet));
				OnPropertyChanged(nameof(ShipVia));
			}
		}

		public bool IsShipViaSet
		{
			// Only null counts as unset; an empty string counts as set.
			get { return ShipVia != null; }
		}

		public string ShipType
		{
			get
			{
				string shipType = CoreOrderService.getEffectiveShipType(_newOrder).safeToString();
				// Returns a name only if it appears in the current ShipTypeList; an effective type
				// missing from the list reads as null, so IsShipTypeSet becomes false.
				return ShipTypeList.Where(shipTypeOption => shipTypeOption.Name.ToString().Equals(shipType)).FirstOrDefault()?.Name.ToString();
			}
			set
			{
				if (Equals(ShipType, value)) return;
				_newOrder.setShipType(DBString.of(value));
				OnPropertyChanged(nameof(IsShipTypeSet));
				OnPropertyChanged(nameof(ShipType));
			}
		}

		public bool IsShipTypeSet
		{
			get { return ShipType != null; }
		}

		public string PackageType
		{
			get
			{
				// Read from the first visible box only, with "Unknown Package Type" for a box that
				// has none, and then matched against the module's list, so a type not in that list
				// reads as null.
				string packageType = _newOrder.getVisibleBoxes().ToList().Select(box => CoreOrderBoxService.getEffectivePackageType(box).toString("Unknown Package Type")).FirstOrDefault();
				return GetPackageTypeList(_newOrder).Where(type => type.Equals(packageType)).FirstOrDefault();
			}

			set
			{
				if (Equals(PackageType, value)) return;
				// Only a value found in the current list is stored; any other value writes
				// DBString.of(null) to every visible box.
				var packageType = GetPackageTypeList(_newOrder).Where(type => type.Equals(value)).FirstOrDefault();
				foreach (var box in _newOrder.getVisibleBoxes())
				{
					box.setPackageType(DBString.of(packageType));
				}
				OnPropertyChanged(nameof(IsPackageTypeSet));
				OnPropertyChanged(nameof(PackageType));
			}
		}

		public bool IsPackageTypeSet
		{
			get { return !string.IsNullOrEmpty(PackageType); }
		}

		public string PackagingName
		{
			// Reads and writes the named packaging of box 0 only, which ResetNewOrder creates.
			get { return Box.GetPackagingName(_newOrder.getBox(0))?.ToString(); }

			set
			{
				if (Equals(PackagingName, value)) return;
				// A named packaging drives the effective dimensions and package type, so those are
				// re-raised too.
				Box.SetPackagingName(_newOrder.getBox(0), new NativeDBString(value));
				OnPropertyChanged(nameof(PackagingWidth));
				OnPropertyChanged(nameof(PackagingHeight));
				OnPropertyChanged(nameof(PackagingLength));
				OnPropertyChanged(nameof(PackageType));
				OnPropertyChanged(nameof(IsPackagingNameSet));
				OnPropertyChanged(nameof(PackagingName));
			}
		}

		public bool IsPackagingNameSet
		{
			get { return !string.IsNullOrEmpty(PackagingName); }
		}

		public string PackagingWidth
		{
			// The effective width may come from the named packaging or from the box's own value;
			// NativeDBLength supplies the string form.
			get {return ((NativeDBLength)CoreOrderBoxService.getEffectivePackagingWidth(_newOrder.getBox(0))).ToString(); }
			set
			{
				if (Equals(PackagingWidth, value)) return;
				// Setting a custom dimension drops the named packaging of box 0, so the name and
				// the other effective dimensions change and are re-raised.
				_newOrder.getBox(0).setPackaging(null);
				_newOrder.getBox(0).setPackagingWidth(new NativeDBLength(value).CordageValue);
				OnPropertyChanged(nameof(PackagingName));
				OnPropertyChanged(nameof(PackagingHeight));
				OnPropertyChanged(nameof(PackagingLength));
				OnPropertyChanged(nameof(PackageType));
				OnPropertyChanged(nameof(IsPackagingWidthSet));
				OnPropertyChanged(nameof(PackagingWidth));
			}
		}

		public bool IsPackagingWidthSet
		{
			get { return !string.IsNullOrEmpty(PackagingWidth); }
		}

		public string PackagingHeight
		{
			get { return ((NativeDBLength)CoreOrderBoxService.getEffectivePackagingHeight(_newOrder.getBox(0))).ToString(); }
			set
			{
				if (Equals(PackagingHeight, value)) return;
				// Same as the width setter: the named packaging is cleared before the custom
				// height is stored.
				_newOrder.getBox(0).setPackaging(null);
				_newOrder.getBox(0).setPackagingHeight(new NativeDBLength(value).CordageValue);
				OnPropertyChanged(nameof(PackagingName));
				OnPropertyChanged(nameof(PackagingWidth));
				OnPropertyChanged(nameof(PackagingLength));
				OnPropertyChanged(nameof(PackageType));
				OnPropertyChanged(nameof(IsPackagingHeightSet));
				OnPropertyChanged(nameof(PackagingHeight));
			}
		}

		public bool IsPackagingHeightSet
		{
			get { return !string.IsNullOrEmpty(PackagingHeight); }
		}

		public string PackagingLength
		{
			get { return ((NativeDBLength)CoreOrderBoxService.getEffectivePackagingLength(_newOrder.getBox(0))).ToString(); }
			set
			{
				if (Equals(PackagingLength, value)) return;
				// Same as the width setter: the named packaging is cleared before the custom
				// length is stored.
				_newOrder.getBox(0).setPackaging(null);
				_newOrder.getBox(0).setPackagingLength(new NativeDBLength(value).CordageValue);
				OnPropertyChanged(nameof(PackagingName));
				OnPropertyChanged(nameof(PackagingWidth));
				OnPropertyChanged(nameof(PackagingHeight));
				OnPropertyChanged(nameof(PackageType));
				OnPropertyChanged(nameof(IsPackagingLengthSet));
				OnPropertyChanged(nameof(PackagingLength));
			}
		}

		public bool IsPackagingLengthSet
		{
			get { return !string.IsNullOrEmpty(PackagingLength); }
		}

		/// <summary>
		/// Kept only in the view model; the handler copies its address into the order through
		/// UpdateFromAddress.
		/// </summary>
		private ShipFrom _shipFrom;

		public ShipFrom ShipFrom
		{
			get { return _shipFrom; }
			set
			{
				if (Equals(_shipFrom, value)) return;
				_shipFrom = value;
				OnPropertyChanged(nameof(IsShipFromSet));
				OnPropertyChanged(nameof(ShipFrom));
			}
		}

		public bool IsShipFromSet
		{
			get { return ShipFrom != null; }
		}

		public string Weight
		{
			// Weight lives on box 0 only, in NativeDBWeight's string form.
			get { return ((NativeDBWeight)_newOrder.getBox(0).getWeight()).ToString(); }
			set
			{
				if (Equals(Weight, value)) return;
				_newOrder.getBox(0).setWeight(new NativeDBWeight(value).CordageValue);
				OnPropertyChanged(nameof(IsWeightSet));
				OnPropertyChanged(nameof(Weight));
			}
		}

		public bool IsWeightSet
		{
			get { return !string.IsNullOrEmpty(Weight); }
		}

		/// <summary>
		/// Mirrors the item list of box 0 index for index; AddItem, AddItemOnTop and RemoveAt
		/// change both together, and RemoveAt relies on that alignment.
		/// </summary>
		private ObservableCollection<Item> _items = new ObservableCollection<Item>();

		public ObservableCollection<Item> Items
		{
			get { return _items; }
			set
			{
				if (Equals(_items, value)) return;
				_items = value;
				OnPropertyChanged(nameof(Items));
			}
		}

		/// <summary>
		/// Wraps a live OrderItem, so edits in the grid write straight into the order's box.
		/// </summary>
		public class Item
		{
			private OrderItem _newItem;

			public string PartNumber
			{
				get { return _newItem.getPartNumber().safeToString(); }
				set { _newItem.setPartNumber(DBString.of(value)); }
			}

			public string Description
			{
				get { return _newItem.getDescription().safeToString(); }
				set { _newItem.setDescription(DBString.of(value)); }
			}

			public int Quantity
			{
				get { return _newItem.getQuantity().safeIntValue(); }
				// Integer.valueOf boxes the int into the Java type DBInt.of takes.
				set { _newItem.setQuantity(DBInt.of(Integer.valueOf(value))); }
			}

			public Item(OrderItem cordageItem)
			{
				_newItem = cordageItem;
			}

			/// <summary>
			/// Only the part number decides emptiness; quantity and description are ignored.
			/// </summary>
			public bool isEmpty()
			{
				return string.IsNullOrEmpty(PartNumber);
			}

			/// <summary>
			/// Copies part number, quantity and description into a new Product, used by
			/// SetDefaultItems; the item id is not carried over.
			/// </summary>
			public Product AsProduct()
			{
				Product product = new Product();
				product.setPartNumber(DBString.of(PartNumber));
				product.setQuantity(DBInt.of(Integer.valueOf(Quantity)));
				product.setDescription(DBString.of(Description));
				return product;
			}
		}

		public MakeLabelViewModel()
		{
			// The reset runs before the handler is attached, so its own changes do not cascade and
			// UpdateFromAddress must be called explicitly inside it.
			ResetNewOrder();
			PropertyChanged += MakeLabelViewModel_PropertyChanged;
			// A throwaway DependencyObject is used to ask WPF whether this is the designer; only
			// then is sample data filled in, after the handler is attached.
			if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
			{
				FillViewModelWithTestData();
			}
		}

		/// <summary>
		/// Shows a warning and stops at the first failure: no items at all, then any item whose SKU
		/// is blank or whitespace.
		/// </summary>
		public bool IsOrderValid()
		{
			if (!Items.Any())
			{
				System.Windows.MessageBox.Show("Please add an item.", "Warning", System.Windows.MessageBoxButton.OK,
				System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.OK);
				return false;
			}

			if (Items.Any(p => string.IsNullOrWhiteSpace(p.PartNumber)))
			{
				System.Windows.MessageBox.Show("Please set SKU for new items.", "Warning", System.Windows.MessageBoxButton.OK,
				System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.OK);
				return false;
			}

			return true;
		}

		public void AddItem(string partNumber, int quantity)
		{
			AddItem(partNumber, quantity, "N/A");
		}

		public void AddItem(string partNumber, int quantity, string description)
		{
			var newItem = new OrderItem();
			newItem.setPartNumber(DBString.of(partNumber));
			// The item id is set to the part number as well.
			newItem.setItemId(DBString.of(partNumber));
			newItem.setQuantity(DBInt.of(Integer.valueOf(quantity)));
			newItem.setDescription(DBString.of(description));
			// Appended to box 0 and to Items in the same order, keeping indexes aligned.
			_newOrder.getBox(0).addItem(newItem);

			Items.Add(new Item(newItem));
		}

		public void AddEmptyItemOnTop()
		{
			// Adds a row with an empty SKU and quantity 1, which IsOrderValid rejects until a SKU
			// is entered.
			AddItemOnTop(string.Empty, 1);
		}

		public void AddItemOnTop(string partNumber, int quantity)
		{
			var newItem = new OrderItem();
			newItem.setPartNumber(DBString.of(partNumber));
			newItem.setItemId(DBString.of(partNumber));
			newItem.setQuantity(DBInt.of(Integer.valueOf(quantity)));
			newItem.setDescription(DBString.of("N/A"));
			// Inserted at index 0 in both lists so the row alignment holds.
			_newOrder.getBox(0).addItem(0, newItem);

			Items.Insert(0, new Item(newItem));
		}

		public void RemoveAt(int index)
		{
			// Removes from the box first and then from Items; an index at or past the box's item
			// count does nothing.
			if (_newOrder.getBox(0).getItems().Length > index)
			{
				_newOrder.getBox(0).removeItem(index);
				Items.RemoveAt(index);
			}
		}

		public Order GetNewOrder()
		{
			// A typed order number wins over the generated id, so "ABC-1" becomes the id, while
			// blank or "   " falls back to the left side of _newId.
			_newOrder.setId(!string.IsNullOrWhiteSpace(FullOrderNumber) ? FullOrderNumber : _newId.getLeft().ToString());
			// The numeric order number always comes from the generator, even when a custom id was
			// typed.
			_newOrder.setOrderNumber(DBLong.of(((Long)_newId.getRight()).longValue()));
			// Import time and order date share one timestamp taken once.
			long currentTime = UtilsHelper.ToUnixTimestamp(System.DateTime.Now);
			_newOrder.setImportTime(DBLong.of(currentTime));
			_newOrder.setOrderDate(currentTime);
			_newOrder.setShippingStatus(ShippingStatus.UNFULFILLED);
			_newOrder.setBillingStatus(BillingStatus.PAID);
			return _newOrder;
		}

		public Order GetNewOrderAndGoToNext()
		{
			// Stamps the current order first and only then advances the generator; _newOrder is
			// not replaced here, so the returned object stays bound to this view model until
			// ResetNewOrder runs.
			var newOrder = GetNewOrder();
			OrderNumberGenerator.getInstance().setToNext();
			_newId = OrderNumberGenerator.generatePrimaryId(false);
			FullOrderNumber = _newId.getLeft().ToString();

			return newOrder;
		}

		public void ResetNewOrder()
		{
			// Country is read from the old order so it can be carried into the new one, and the
			// current service's option values are cleared while ShipType still reads the old
			// order.
			var country = Country;
			ShipTypeList.Where(shipTypeOption => shipTypeOption.Name.ToString().Equals(ShipType)).FirstOrDefault()?.ClearValues();
			_newOrder = new Order();
			// Box 0 is created here, and every packaging, weight and item property depends on it.
			_newOrder.addBox(new OrderBox());
			// Unlike GetNewOrderAndGoToNext, no setToNext call comes before this.
			_newId = OrderNumberGenerator.generatePrimaryId(false);
			Items.Clear();
			AddDefaultItem();
			Country = country;
			// Picks the first sender address, or null when none are configured.
			ShipFrom = ShipFromList.FirstOrDefault();
			UpdateFromAddress();
			FullOrderNumber = _newId.getLeft().ToString();

			// A null name tells bindings that every property changed, and the handler treats it
			// like a Country change.
			OnPropertyChanged(null); // New Order
		}

		private void AddDefaultItem()
		{
			foreach (var product in Settings7.Instance.DefaultProducts)
			{
				// A default product is added when any one of its three fields is set; unset fields
				// fall back to "" and 0.
				if (product.getPartNumber().isSet() || product.getQuantity().isSet() || product.getDescription().isSet())
				{
					AddItem(product.getPartNumber().toString(""), product.getQuantity().intValue(0), product.getDescription().toString(""));
				}
			}
		}

		public void ScaleWeight(NativeDBWeight weight)
		{
			// Goes through the Weight setter so its change notifications fire.
			Weight = weight.ToString();
		}

		private void MakeLabelViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Runs for a full refresh or a Country change, since the carrier list and effective
			// ship-via can depend on them.
			if (e.PropertyName == null || e.PropertyName == nameof(Country))
			{
				OnPropertyChanged(nameof(ShipViaList));
				OnPropertyChanged(nameof(ShipVia));
			}
			else if (e.PropertyName == nameof(ShipVia))
			{
				// The service list depends on the order's carrier, so it is rebuilt from the order
				// and ShipType is re-raised against it.
				_shipTypeList = ShipTypes.GetShipTypes(_newOrder);
				OnPropertyChanged(nameof(ShipTypeList));
				OnPropertyChanged(nameof(ShipType));
			}

			else if (e.PropertyName == nameof(ShipType))
			{
				// Package types come from the carrier's shipping module, so they follow the
				// service choice.
				OnPropertyChanged(nameof(PackageTypeList));
				OnPropertyChanged(nameof(PackageType));

			}

			else if (e.PropertyName == nameof(ShipFrom))
			{
				// The sender address goes into the order before the carrier list and ShipVia are
				// re-raised.
				UpdateFromAddress();
				OnPropertyChanged(nameof(ShipViaList));
				OnPropertyChanged(nameof(ShipVia));
			}
		}

		private void UpdateFromAddress()
		{
			// A null at any step leaves the order's current from-address unchanged.
			if (ShipFrom?.CordageShipFrom?.getAddress() == null)
			{
				return;
			}

			_newOrder.setFromAddress(ShipFrom.CordageShipFrom.getAddress());
		}

		private List<string> GetPackageTypeList(Order cordageOrder)
		{
			// Queried fresh each call from the order's shipping module, so it follows the current
			// carrier.
			return CoreOrderService.getShippingModule(cordageOrder).getPackageTypes(cordageOrder).ToList();
		}

		public void SetDefaultItems()
		{
			// Saves the current rows as Products in the preferences' default products.
			var defaultProducts = Items.ToImmutableList(item => item.AsProduct());
			PreferencesProvider.getPreferences().setDefaultProducts(defaultProducts);
		}

		/// <summary>
		/// Designer-only sample values, set through the setters so the cascades run.
		/// </summary>
		private void FillViewModelWithTestData()
		{
			Company = "XYZ";
			Name = "JJJ KKK";
			Address = "A1";
			Address2 = "A2";
			City = "Milan";
			State = "Lombardy";
			PostalCode = "12345";
			Country = "Italy";
			Phone = "11111-222-33";
			Email = "a@b.com";
			IsResidential = true;

			ShipVia = "UPS OnLine";
			ShipType = "UPS Ground";

			AddItem("1", 22);
			AddItem("3", 55);
		}
	}
}
