/*
 * Backs the USPS order options in the inspector, exposing shared boolean flags for every selected
 * order plus derived flags that decide which fields can be edited. Each value property reads and
 * writes through the base class's GetValue and SetValue, and raises a change notification only
 * when the value really changes. The editability and enabled flags store nothing: each is
 * recomputed over all orders from GetOrders on every read. When any order's ShipType changes, the
 * handler re-announces those derived flags so bound controls query them again.
 */
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;
using System.Linq;
using com.nortetor.cordage.usps;
using CordageOrder = com.nortetor.cordage.orders.Order;
using ReadyShipper.Model.FieldDescriptions;
using com.nortetor.orders;

namespace ReadyShipper.UserControls.Inspector.USPS
{
    public class UspsOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        /// <summary>
        /// This constructor subscribes to no order events, so an instance built this way never
        /// re-announces the derived flags when ship types change.
        /// </summary>
        public UspsOrderOptionsViewModel() { }

        public UspsOrderOptionsViewModel(BulkObservableCollection<Order> orders,
            ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
            // This subscription is the only path that keeps the derived IsEnabled and IsEditable
            // flags current after the selection's ship types change.
            orders.ItemPropertyChanged += UspsOrderOptionsViewModel_ItemPropertyChanged;
        }

        private void UspsOrderOptionsViewModel_ItemPropertyChanged(object sender, string propertyName)
        {
            // Only ShipType is handled, because every derived flag below depends on the effective
            // ship type; a change to any other order property raises nothing here.
            if (propertyName == "ShipType")
            {
                OnPropertyChanged("UspsBypassAddressValidationIsEnabled");
                OnPropertyChanged("UspsAddressServiceRequestedIsEditable");
                OnPropertyChanged("UspsFlatRateIsEditable");
                OnPropertyChanged("UspsNoWeekendDeliveryIsEditable");
                OnPropertyChanged("UspsNoHolidayDeliveryIsEditable");
            }
            
        }


        #region Usps

        #region Bypass Address Validation

        public bool UspsBypassAddressValidation
        {
            get { return GetValue<bool>("UspsBypassAddressValidation"); }
            set
            {
                // The early return suppresses redundant writes and notifications when the shared
                // value already matches.
                if (UspsBypassAddressValidation == value) return;
                SetValue(value);
                OnPropertyChanged("UspsBypassAddressValidation");
            }
        }

        public bool UspsBypassAddressValidationIsEnabled
        {
            get
            {
                // Enabled only when the field description allows the field for every selected
                // order.
                return IsEnabled(FdBypassAddressValidation);
            }
        }

        public bool IsUspsBypassAddressValidationSet
        {
            get
            {
                return IsSet<bool?>();
            }
        }

        #endregion

        #region Address Service Requested

        public bool UspsAddressServiceRequested
        {
            get { return GetValue<bool>("UspsAddressServiceRequested"); }
            set
            {
                if (UspsAddressServiceRequested == value) return;
                SetValue(value);
                OnPropertyChanged("UspsAddressServiceRequested");
            }
        }


        public bool UspsAddressServiceRequestedIsEditable
        {
            get 
            {
                // True only if no order ships EXPRESS and each order is editable. With one EXPRESS
                // order and one other order, both editable, the first order fails, so the result
                // is false. If GetOrders yields nothing, All returns true.
                return GetOrders().All(entity =>
                                       !CoreOrderService.getEffectiveShipType(entity.CordageOrder).equals(USPSShipType.EXPRESS) &&
                                        entity.CordageOrder.isEditableEffective());
            }
            set
            {
                // The setter stores nothing; it raises a notification only when the given value
                // differs from the computed one.
                if (UspsAddressServiceRequestedIsEditable == value) return;
                OnPropertyChanged("UspsAddressServiceRequestedIsEditable");   
            }
        }
        public bool IsUspsAddressServiceRequestedSet
        {
            get
            {
                return IsSet<bool?>();
            }
        }

        #endregion

        #region Express Flat Rate

        public bool UspsFlatRate
        {
            get { return GetValue<bool>("UspsFlatRate"); }
            set
            {
                if (UspsFlatRate == value) return;
                SetValue(value);
                OnPropertyChanged("UspsFlatRate");
            }
        }
        public bool UspsFlatRateIsEditable
        {
            get
            {
                // The opposite of the address-service test: every order must ship EXPRESS and be
                // editable. With one EXPRESS and one non-EXPRESS order, the second order fails, so
                // the result is false.
                return GetOrders().All(entity => 
                    CoreOrderService.getEffectiveShipType(entity.CordageOrder).equals(USPSShipType.EXPRESS) &&
                                                entity.CordageOrder.isEditableEffective());
            }
            set
            {
                if (UspsFlatRateIsEditable == value) return;
                OnPropertyChanged("UspsFlatRateIsEditable");
            }
        }

        public bool IsUspsFlatRateSet
        {
            get
            {
                return IsSet<bool?>();
            }
        }
        #endregion

        #region Express No Weekend Delivery

        public bool UspsNoWeekendDelivery
        {
            get { return GetValue<bool>("UspsNoWeekendDelivery"); }
            set
            {
                if (UspsNoWeekendDelivery == value) return;
                SetValue(value);
                OnPropertyChanged("UspsNoWeekendDelivery");
            }
        }

        public bool UspsNoWeekendDeliveryIsEditable
        {
            get
            {
                // Uses the same EXPRESS-and-editable test as the flat-rate flag, so these
                // express-only fields become editable or locked together.
                return GetOrders().All(entity => 
                    CoreOrderService.getEffectiveShipType(entity.CordageOrder).equals(USPSShipType.EXPRESS) &&
                                                entity.CordageOrder.isEditableEffective());
            }
            set
            {
                if (UspsNoWeekendDeliveryIsEditable == value) return;
                OnPropertyChanged("UspsNoWeekendDeliveryIsEditable");
            }
        }

        public bool IsUspsNoWeekendDeliverySet
        {
            get
            {
                return IsSet<bool?>();
            }
        }

        #endregion

        #region Express No Holiday Delivery

        public bool UspsNoHolidayDelivery
        {
            get { return GetValue<bool>("UspsNoHolidayDelivery"); }
            set
            {
                if (UspsNoHolidayDelivery == value) return;
                SetValue(value);
                OnPropertyChanged("UspsNoHolidayDelivery");
            }
        }

        public bool UspsNoHolidayDeliveryIsEditable
        {
            get
            {
                // Same EXPRESS-and-editable rule as the other express-only fields; it is
                // recomputed over all orders on every read.
                return GetOrders().All(entity => 
                    CoreOrderService.getEffectiveShipType(entity.CordageOrder).equals(USPSShipType.EXPRESS) &&
                                                entity.CordageOrder.isEditableEffective());
            }
            set
            {
                if (UspsNoHolidayDeliveryIsEditable == value) return;
                OnPropertyChanged("UspsNoHolidayDeliveryIsEditable");
            }
        }

        public bool IsUspsNoHolidayDeliverySet
        {
            get
            {
                return IsSet<bool?>();
            }
        }

        #endregion

        #region fieldDescription

        public FieldDescription<CordageOrder> FdBypassAddressValidation
        {
            // Exposes the shared USPS field description, so the enabled check and any bindings use
            // the same rule object.
            get { return UspsFieldDescriptions.BypassAddressValidation; }
        }

        #endregion

        private bool IsEnabled(FieldDescription<CordageOrder> fieldDescription)
        {
            // Passes each order's underlying CordageOrder to the field description; one order for
            // which it is not enabled makes the result false.
            return GetOrders().All(entity => fieldDescription.IsEnabled(entity.CordageOrder));
        }

        #endregion //Usps
    }
}
