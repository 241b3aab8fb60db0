/*
 * Presents one or more boxes as a single editable inspector section, reading and writing each
 * field through the base class's GetValue, SetValue and IsSet helpers. The choice lists for
 * package types, delivery confirmation and insurance are worked out on each read, as the
 * intersection of what every box in GetBoxes allows. ApplyShipVia picks which carrier-specific
 * options view model the section shows. The change handlers raise refresh notifications when
 * ShipVia, ShipType or BoxNumber change. AddOrderItems rebuilds ItemDetails whenever the box
 * collection changes, with one row per item position that all boxes share.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using com.nortetor.cordage.easypost;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util;
using com.nortetor.orders;
using com.nortetor.orders.box;
using com.nortetor.orders.easypost;
using com.nortetor.packaging.id;
using Microsoft.WindowsAPICodePack.Dialogs;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Events;
using ReadyShipper.Model;
using ReadyShipper.Resources;
using ReadyShipper.Services;
using ReadyShipper.UserControls.Inspector.EasyPost;
using ReadyShipper.UserControls.Inspector.Fedex;
using ReadyShipper.UserControls.Inspector.FedexSmartPost;
using ReadyShipper.UserControls.Inspector.MailInnovations;
using ReadyShipper.UserControls.Inspector.PitneyBowes;
using ReadyShipper.UserControls.Inspector.UPS;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Windows.Settings;
using CoreOrderService = com.nortetor.orders.CoreOrderService;
using Order = ReadyShipper.Model.Order;
using OrderItem = ReadyShipper.Model.OrderItem;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public partial class BoxDetailsViewModel : InspectorBoxSectionViewModel
    {
        #region Fields 
        /// <summary>
        /// Issues collection handed to every OrderItemDetailsViewModel that AddOrderItems creates,
        /// so all item rows report into the same collection this section holds.
        /// </summary>
        private readonly ConcurrentBulkObservableCollection<IssueRootViewModel> _issues;

        /// <summary>
        /// Carrier option view models held in fields; ApplyShipVia selects one of them, or one of
        /// the public properties, as CurrentOrderBoxOptionsViewModel.
        /// </summary>
        private FedexSmartPostBoxOptionsViewModel _fedexSmartPostOrderBoxOptionsViewModel;
        public UpsBoxOptionsViewModel UpsBoxOptionsViewmodel;
        private MailInnovationsBoxOptionsViewModel _mailInnovationsOrderBoxOptionsViewModel;

        /// <summary>
        /// Backing field for whichever carrier options view model ApplyShipVia selected, or null
        /// when the ship via matched none of them.
        /// </summary>
        private object _currentOrderBoxOptionsViewModel;
        private ICommand _openPackagingsSettingsWindow;
        #endregion Fields

        #region Properties

        /// <summary>
        /// One row per item index common to every box; AddOrderItems sets its length and contents,
        /// and the setter is private.
        /// </summary>
        public BulkObservableCollection<OrderItemDetailsViewModel> ItemDetails
        {
            get => _itemDetails; private set
            {
                if (Equals(_itemDetails, value)) return;
                _itemDetails = value;
                OnPropertyChanged(nameof(ItemDetails));
            }
        }
        public FedexBoxOptionsViewModel FedexBoxOptionsViewModel { get; }
        public PitneyBowesBoxOptionsViewModel PitneyBowesOrderBoxOptions { get; }
        public EasyPostOrderBoxOptionsViewModel EasyPostOrderBoxOptionsViewModel { get; }

        public object CurrentOrderBoxOptionsViewModel
        {
            get => _currentOrderBoxOptionsViewModel;
            set
            {
                if (Equals(_currentOrderBoxOptionsViewModel, value)) return;
                SetField(ref _currentOrderBoxOptionsViewModel, value);
                OnPropertyChanged(nameof(CurrentOrderBoxOptionsViewModel));
            }
        }

        /// <summary>
        /// The getter returns null when the stored value is not in the current PackageTypeList, so
        /// a type that a ShipType change made unavailable shows as no selection. The list is
        /// computed afresh on each read.
        /// </summary>
        public string PackageType
        {
            get
            {
                var currentPackageType = GetValue<string>();

                if (!PackageTypeList.Any(p => p.Equals(currentPackageType))) return null;
                return currentPackageType;
            }
            set
            {
                // The comparison goes through the filtered getter, so assigning a value equal to
                // an unavailable stored type is still written.
                if (string.Equals(PackageType, value, StringComparison.Ordinal)) return;
                SetValue(value);
                OnPropertyChanged(nameof(PackageType));
            }
        }

        public bool IsPackageTypeSet => IsSet<string>();

        /// <summary>
        /// Intersection of the package types that each box's order allows. For example, {A,B,C} on
        /// the first box and {B,C,D} on the second give {B,C}. At least one box is required,
        /// because First() throws on an empty sequence.
        /// </summary>
        public string[] PackageTypeList
        {
            get
            {
                var cordageBoxes = GetBoxes().Select(p => p.CordageBox);
                var orderList = cordageBoxes.First().getOrder();
                // Only a null order on the first box yields an empty list; later boxes whose order
                // is null are skipped rather than emptying the result.
                if (orderList == null)
                    return new string[0];

                var packageTypes = CoreOrderService.getShippingModule(orderList).getPackageTypes(orderList).AsEnumerable();

                foreach (var item in cordageBoxes.Skip(1))
                {
                    orderList = item.getOrder();
                    if (orderList != null)
                        packageTypes = packageTypes.Intersect(CoreOrderService.getShippingModule(orderList).getPackageTypes(orderList));
                }
                return CoreUtil.toString(packageTypes.ToArray());
            }
            // Stores nothing. Assigning a different array reference only raises notifications, so
            // bindings re-read the list and the filtered PackageType.
            set
            {
                if (Equals(PackageTypeList, value)) return;
                OnPropertyChanged(nameof(PackageType));
                OnPropertyChanged(nameof(PackageTypeList));
            }
        }

        public string InsuranceTransactionId
        {
            get => GetValue<string>();
            set
            {
                if (string.Equals(InsuranceTransactionId, value, StringComparison.Ordinal)) return;
                SetValue(value);
                OnPropertyChanged(nameof(InsuranceTransactionId));
            }
        }

        public string InsuranceStatus => GetValue<string>();

        public string DeliveryConfirmation
        {
            get => GetValue<string>();
            set
            {
                if (string.Equals(DeliveryConfirmation, value, StringComparison.Ordinal)) return;
                SetValue(value);
                OnPropertyChanged(nameof(DeliveryConfirmation));
            }
        }
        public bool IsDeliveryConfirmationSet => IsSet<string>();

        /// <summary>
        /// Intersection of the delivery confirmation types each box allows. Unlike PackageTypeList,
        /// no box is skipped, and First() throws when there are no boxes.
        /// </summary>
        public string[] DeliveryConfirmationTypeList
        {
            get
            {
                var cordageBoxes = GetBoxes().Select(p => p.CordageBox);

                var types = CoreOrderBoxService.getDeliveryConfirmationTypes(cordageBoxes.First()).AsEnumerable();
                foreach (var item in cordageBoxes.Skip(1))
                {
                    types = types.Intersect(CoreOrderBoxService.getDeliveryConfirmationTypes(item));
                }

                return CoreUtil.toString(types.ToArray());
            }
        }

        public string TrackingNumber => GetValue<string>();

        /// <summary>
        /// Setting the override also raises DisplayWeight, because DisplayWeight prefers the
        /// override when it is set.
        /// </summary>
        public string OverrideWeight
        {
            // Returns null when no weight value is stored, instead of throwing.
            get => GetValue<NativeDBWeight>()?.ToString();
            set
            {
                if (string.Equals(OverrideWeight, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBWeight>(new NativeDBWeight(value));
                OnPropertyChanged(nameof(DisplayWeight));
                OnPropertyChanged(nameof(OverrideWeight));
            }
        }
        public bool IsOverrideWeightSet => IsSet<NativeDBWeight>();

        public string TotalWeight => GetValue<NativeDBWeight>()?.ToString();
        
        public bool IsTotalWeightSet => IsSet<NativeDBWeight>();

        public string PackagingName
        {
            get => GetValue<NativeDBString>()?.ToString();
            set
            {
                if (string.Equals(PackagingName, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBString>(new NativeDBString(value));
                OnPropertyChanged(nameof(PackagingName));
            }
        }
        public bool IsPackagingNameSet => IsSet<NativeDBString>();

        public string PackagingWidth
        {
            get => GetValue<NativeDBLength>()?.ToString();
            set
            {
                if (string.Equals(PackagingWidth, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBLength>(new NativeDBLength(value));
                OnPropertyChanged(nameof(PackagingWidth));
            }
        }
        /// <summary>
        /// A dimension reports as set only when it has a value and PackagingName is not set; the
        /// same rule holds for height and length below.
        /// </summary>
        public bool IsPackagingWidthSet => IsSet<NativeDBLength>() && !IsPackagingNameSet;

        public string PackagingHeight
        {
            get => GetValue<NativeDBLength>()?.ToString();
            set
            {
                if (string.Equals(PackagingHeight, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBLength>(new NativeDBLength(value));
                OnPropertyChanged(nameof(PackagingHeight));
            }
        }
        public bool IsPackagingHeightSet => IsSet<NativeDBLength>() && !IsPackagingNameSet;

        /// <summary>
        /// Derived value: the override weight when it is set, otherwise the total weight. For
        /// example, with no override and a total of 4 lb, the total is shown.
        /// </summary>
        public string DisplayWeight
        {
            get
            {
                if (IsOverrideWeightSet) return OverrideWeight;
                return TotalWeight;
            }
        }

        public string PackagingLength
        {
            get => GetValue<NativeDBLength>()?.ToString();
            set
            {
                if (string.Equals(PackagingLength, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBLength>(new NativeDBLength(value));
                OnPropertyChanged(nameof(PackagingLength));
            }
        }
        public bool IsPackagingLengthSet => IsSet<NativeDBLength>() && !IsPackagingNameSet;

        public string InsuranceType
        {
            get => GetValue<NativeDBString>()?.ToString();
            set
            {
                if (string.Equals(InsuranceType, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBString>(new NativeDBString(value));
                OnPropertyChanged(nameof(InsuranceType));
            }
        }
        public bool IsInsuranceTypeSet => IsSet<NativeDBString>();

        /// <summary>
        /// The insurance types offered by every box, found by converting each box's list to a
        /// native list and narrowing with Intersect. For example, {X,Y} and {Y,Z} give {Y}.
        /// </summary>
        public string[] InsuranceTypes
        {
            get
            {
                var cordageBoxes = GetBoxes().Select(p => p.CordageBox).ToList();

                var firstServices = UtilsHelper.ToNativeList<string>(CoreOrderBoxService.getAvailableInsuranceTypes(cordageBoxes.First()));

                foreach (var item in cordageBoxes.Skip(1))
                {
                    var items = UtilsHelper.ToNativeList<string>(CoreOrderBoxService.getAvailableInsuranceTypes(item));
                    // ToList materialises each step, so the next Intersect works on a concrete
                    // list rather than on a growing chain of deferred queries.
                    firstServices = firstServices.Intersect(items).ToList();
                }

                return firstServices.ToArray();
            }
            // Stores nothing; as with PackageTypeList, a different reference only raises a
            // notification so bindings re-query the list.
            set
            {
                if (Equals(InsuranceTypes, value)) return;
                OnPropertyChanged(nameof(InsuranceTypes));
            }
        }

        public string InsuranceValue
        {
            get => GetValue<NativeDBMoney>()?.ToString();
            set
            {
                if (string.Equals(InsuranceValue, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBMoney>(new NativeDBMoney(value));
                OnPropertyChanged(nameof(InsuranceValue));
            }
        }
        public bool IsInsuranceValueSet => IsSet<NativeDBMoney>();

        public string DeclaredValue
        {
            get => GetValue<NativeDBMoney>()?.ToString();
            set
            {
                if (string.Equals(DeclaredValue, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBMoney>(new NativeDBMoney(value));
                OnPropertyChanged(nameof(DeclaredValue));
            }
        }
        public bool IsDeclaredValueSet => IsSet<NativeDBMoney>();

        /// <summary>
        /// The getter converts the stored payment enum array to strings; the setter stores nothing
        /// and only raises a notification.
        /// </summary>
        public string[] CodAcceptablePaymentTypes
        {
            get => CoreUtil.toString(GetValue<OrderBoxShipOptions.CodAcceptablePayment[]>());
            set
            {
                if (Equals(CodAcceptablePaymentTypes, value)) return;
                OnPropertyChanged(nameof(CodAcceptablePaymentTypes));
            }
        }

        public ICommand OpenPackagingsCommand
        {
            get => _openPackagingsSettingsWindow;
            private set
            {
                if (Equals(_openPackagingsSettingsWindow, value)) return;
                _openPackagingsSettingsWindow = value;
                OnPropertyChanged(nameof(OpenPackagingsCommand));
            }
        }

        public ICommand OpenInsuranceSettingsWindowCommand { get; }

        public string Description
        {
            get => GetValue<string>();
            set
            {
                if (string.Equals(Description, value, StringComparison.Ordinal)) return;
                SetValue(value);
                OnPropertyChanged(nameof(Description));
            }
        }

        public bool IsDescriptionSet => IsSet<string>();

        public bool QuickShipInternational
        {
            get => GetValue<bool>();
            set
            {
                if (QuickShipInternational == value) return;
                SetValue(value);
                OnPropertyChanged(nameof(QuickShipInternational));
            }
        }

        /// <summary>
        /// Plain UI selection flag held in this view model and not written to the boxes.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        //**********
        // This is a check to see if the Box is an additional box
        // or the first box (sharing some values with the order).
        //**********
        public bool IsBoxSelectable => BoxNumber != 0;

        #endregion Properties

        #region Commands

        #endregion Commands

        #region Constructor

        /// <summary>
        /// Parameterless constructor: starts with an empty box collection and a null ship via.
        /// </summary>
        public BoxDetailsViewModel()
            : this(new BulkObservableCollection<Box>(), null)
        {
        }

        /// <summary>
        /// Supplies a new, empty issues collection, so an instance built this way shares its issues
        /// with no other section.
        /// </summary>
        public BoxDetailsViewModel(BulkObservableCollection<Box> boxes, string shipVia) : this(boxes, shipVia, new ConcurrentBulkObservableCollection<IssueRootViewModel>())
        {

        }

        private BulkObservableCollection<OrderItemDetailsViewModel> _itemDetails;
        private bool _isSelected;

        #endregion Constructor

        #region Methods
        /// <summary>
        /// IsBoxSelectable is derived from BoxNumber, so a BoxNumber change must raise it as well,
        /// or bindings keep the old value.
        /// </summary>
        private void BoxDetailsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BoxNumber))
            {
                OnPropertyChanged(nameof(IsBoxSelectable));
            }
        }
        
        /// <summary>
        /// Compares against the class-qualified property name that
        /// NameOf&lt;Order&gt;.PropertyWithClass produces, not the bare property name.
        /// </summary>
        private void Boxes_ItemPropertyChanged(object sender, string propertyName)
        {
            if (propertyName == NameOf<Order>.PropertyWithClass(prop => prop.ShipVia))
            {
                // A null property name tells WPF bindings that every property changed, because a
                // ShipVia change can alter all lists and values.
                OnPropertyChanged(null);
            }
            else if (propertyName == NameOf<Order>.PropertyWithClass(prop => prop.ShipType))
            {
                // A ShipType change alters which package and confirmation types are allowed. The
                // lists and their filtered selections are raised together so the selection is
                // checked against the new list.
                OnPropertyChanged(nameof(PackageTypeList));
                OnPropertyChanged(nameof(PackageType));
                OnPropertyChanged(nameof(DeliveryConfirmationTypeList));
                OnPropertyChanged(nameof(DeliveryConfirmation));
            }
        }

        /// <summary>
        /// EasyPost is tested first, so any ship via that ShipClass.isEasyPost accepts wins over
        /// the exact, case-sensitive string matches below. Unmatched values clear the current
        /// options view model.
        /// </summary>
        public void ApplyShipVia(string shipVia)
        {
            if (ShipClass.isEasyPost(shipVia))
            {
                CurrentOrderBoxOptionsViewModel = EasyPostOrderBoxOptionsViewModel;
            }
            else if (shipVia == "FedEx")
            {
                CurrentOrderBoxOptionsViewModel = FedexBoxOptionsViewModel;
            }
            else if (shipVia == "FedEx SmartPost")
            {
                CurrentOrderBoxOptionsViewModel = _fedexSmartPostOrderBoxOptionsViewModel;
            }
            else if (shipVia == "Pitney Bowes")
            {
                CurrentOrderBoxOptionsViewModel = PitneyBowesOrderBoxOptions;
            }
            else if (shipVia == "Mail Innovations")
            {
                CurrentOrderBoxOptionsViewModel = _mailInnovationsOrderBoxOptionsViewModel;
            }
            else if (shipVia == "UPS" || shipVia == "UPS OnLine")
            {
                CurrentOrderBoxOptionsViewModel = UpsBoxOptionsViewmodel;
            }
            else
            {
                CurrentOrderBoxOptionsViewModel = null;
            }
        }

        /// <summary>
        /// Keeps ItemDetails at the smallest item count across boxes. For example, boxes with 3, 5
        /// and 2 items give min 2: a 4-row list is cut to 2, and an empty list gets 2 new rows.
        /// With no boxes, DefaultIfEmpty makes min 0.
        /// </summary>
        private void AddOrderItems()
        {
            var boxes = GetBoxes().ToList();
            var min = boxes.Select(box => box.OrderItems.Count).DefaultIfEmpty().Min();

            // The list must be no longer than min before the next line, because Enumerable.Range
            // throws on a negative count.
            ItemDetails.ReduceLength(min);

            Enumerable.Range(0, min - ItemDetails.Count).ToList().ForEach(item => ItemDetails.Add(new OrderItemDetailsViewModel(new BulkObservableCollection<OrderItem>(), _issues)));

            for (int i = 0; i < min; i++)
            {
                // Each row carries this section's box number and its own position, so it is tied
                // to item i of each box.
                ItemDetails[i].BoxNumber = BoxNumber;
                ItemDetails[i].ItemIndex = i;

                // Row i receives the i-th item of every box. This is safe because i < min, so
                // every box has at least i+1 items.
                ItemDetails[i].ClearAndAddRange(boxes.Select(box => box.OrderItems.Skip(i).First()));
            }
        }

        /// <summary>
        /// Any change to the box collection rebuilds the item rows, since adding or removing a box
        /// can change the smallest item count.
        /// </summary>
        private void Boxes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            AddOrderItems();
        }
        #endregion

        public bool IsShipCostSet => IsSet<NativeDBMoney>();

        /// <summary>
        /// Ship cost is stored as NativeDBMoney and exposed as text; like the other money fields,
        /// the getter returns null when nothing is stored.
        /// </summary>
        public string ShipCost
        {
            get => GetValue<NativeDBMoney>()?.ToString();
            set
            {
                if (string.Equals(ShipCost, value, StringComparison.Ordinal)) return;
                SetValue<NativeDBMoney>(new NativeDBMoney(value));
                OnPropertyChanged(nameof(ShipCost));
            }
        }
    }
}
