/*
 * Lets the selected orders' UPS international, on-call pickup and Quantum View fields be edited
 * together. Each value property reads and writes through the base section's GetValue and SetValue
 * under its own name. Its companion calls IsSet under the companion's own name. The four choice
 * lists come from GetOptions with a UpsFieldDescriptions entry on every read. They depend on which
 * orders are selected, so a change to the orders collection raises change notifications for the
 * four ...Options properties, and bound lists then fetch them again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.UPS
{
    /// <summary>
    /// UPS options of the selected orders, shown for UPS orders of every ship type but SurePost.
    /// Each value property has an Is...Set companion and, where it is a choice list, an ...Options
    /// companion, as in FedexOrderOptionsViewModel. UPS SurePost and Mail Innovations orders carry
    /// the same UPS fields, so their view models build on this one.
    /// </summary>
    public class UpsOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        #region Constructors

        /// <summary>
        /// The same orders instance goes to the base and is watched here. Only a change to that
        /// collection refreshes the choice lists.
        /// </summary>
        public UpsOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
            // Any add, remove, reset or bulk change of the selection reaches
            // Orders_CollectionChanged.
            orders.CollectionChanged += Orders_CollectionChanged;
        }

        /// <summary>
        /// The choice lists are read for the selected orders, so each is re-read when the
        /// selection changes.
        /// </summary>
        private void Orders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only the ...Options names are raised here; the value and Is...Set properties get no
            // notification from this handler.
            OnPropertyChanged("UpsInternationalCommercialInvoiceContentTypeOptions");
            OnPropertyChanged("UpsInternationalSEDFilingOptionOptions");
            OnPropertyChanged("UpsInternationalSEDInBondCodeOptions");
            OnPropertyChanged("UpsInternationalSEDLicenseExceptionCodeOptions");
        }

        #endregion

        #region Public Properties

        public string UpsInternationalCommercialInvoiceContentType
        {
            // The value is looked up by the property's own name. The base GetValue decides what
            // shows when the selected orders hold different values.
            get { return GetValue<string>("UpsInternationalCommercialInvoiceContentType"); }
            // Ordinal comparison: a change in letter case counts as a change, and null differs
            // from "", so clearing an unset field to an empty string is still written. An equal
            // value returns before SetValue, so nothing is written and no notification is raised.
            set { if (String.Equals(UpsInternationalCommercialInvoiceContentType, value, StringComparison.Ordinal)) return; SetValue(value, "UpsInternationalCommercialInvoiceContentType"); OnPropertyChanged(); }
        }

        public bool IsUpsInternationalCommercialInvoiceContentTypeSet
        {
            // The key is the companion's name, "Is...Set", not the value's name. The type argument
            // matches the value's type, string.
            get { return IsSet<string>("IsUpsInternationalCommercialInvoiceContentTypeSet"); }
        }

        public IEnumerable<string> UpsInternationalCommercialInvoiceContentTypeOptions
        {
            // Not cached: each read builds the list again from the orders selected at that moment,
            // which is what the selection-change notifications rely on.
            get { return GetOptions(UpsFieldDescriptions.InternationalCommercialInvoiceContentType); }
        }

        public string UpsInternationalSEDFilingOption
        {
            get { return GetValue<string>("UpsInternationalSEDFilingOption"); }
            set { if (String.Equals(UpsInternationalSEDFilingOption, value, StringComparison.Ordinal)) return; SetValue(value, "UpsInternationalSEDFilingOption"); OnPropertyChanged(); }
        }

        public bool IsUpsInternationalSEDFilingOptionSet
        {
            get { return IsSet<string>("IsUpsInternationalSEDFilingOptionSet"); }
        }

        public IEnumerable<string> UpsInternationalSEDFilingOptionOptions
        {
            get { return GetOptions(UpsFieldDescriptions.InternationalSEDFilingOption); }
        }

        public string UpsInternationalSEDInBondCode
        {
            get { return GetValue<string>("UpsInternationalSEDInBondCode"); }
            // Same early return as the other string setters: an equal string, compared ordinally,
            // skips both the write and the notification.
            set { if (String.Equals(UpsInternationalSEDInBondCode, value, StringComparison.Ordinal)) return; SetValue(value, "UpsInternationalSEDInBondCode"); OnPropertyChanged(); }
        }

        public bool IsUpsInternationalSEDInBondCodeSet
        {
            get { return IsSet<string>("IsUpsInternationalSEDInBondCodeSet"); }
        }

        public IEnumerable<string> UpsInternationalSEDInBondCodeOptions
        {
            get { return GetOptions(UpsFieldDescriptions.InternationalSEDInBondCode); }
        }

        public string UpsInternationalSEDLicenseExceptionCode
        {
            get { return GetValue<string>("UpsInternationalSEDLicenseExceptionCode"); }
            set { if (String.Equals(UpsInternationalSEDLicenseExceptionCode, value, StringComparison.Ordinal)) return; SetValue(value, "UpsInternationalSEDLicenseExceptionCode"); OnPropertyChanged(); }
        }

        public bool IsUpsInternationalSEDLicenseExceptionCodeSet
        {
            get { return IsSet<string>("IsUpsInternationalSEDLicenseExceptionCodeSet"); }
        }

        public IEnumerable<string> UpsInternationalSEDLicenseExceptionCodeOptions
        {
            get { return GetOptions(UpsFieldDescriptions.InternationalSEDLicenseExceptionCode); }
        }

        public TimeSpan? UpsOnCallPickupEarliestTimeReady
        {
            get { return GetValue<TimeSpan?>("UpsOnCallPickupEarliestTimeReady"); }
            // Nullable equality: two nulls are equal, and a null never equals a time. So setting
            // null on an unset field does nothing, while clearing a set time is written.
            set { if (UpsOnCallPickupEarliestTimeReady == value) return; SetValue(value, "UpsOnCallPickupEarliestTimeReady"); OnPropertyChanged(); }
        }

        public bool IsUpsOnCallPickupEarliestTimeReadySet
        {
            // Typed TimeSpan?, the same nullable type as the value.
            get { return IsSet<TimeSpan?>("IsUpsOnCallPickupEarliestTimeReadySet"); }
        }

        public TimeSpan? UpsOnCallPickupLatestTimeReady
        {
            get { return GetValue<TimeSpan?>("UpsOnCallPickupLatestTimeReady"); }
            // No check ties the latest time to the earliest; either one may be set without the
            // other.
            set { if (UpsOnCallPickupLatestTimeReady == value) return; SetValue(value, "UpsOnCallPickupLatestTimeReady"); OnPropertyChanged(); }
        }

        public bool IsUpsOnCallPickupLatestTimeReadySet
        {
            get { return IsSet<TimeSpan?>("IsUpsOnCallPickupLatestTimeReadySet"); }
        }

        public string UpsOnCallPickupLocation
        {
            get { return GetValue<string>("UpsOnCallPickupLocation"); }
            // The location text is stored as given; nothing here trims it or checks it against the
            // option lists.
            set { if (String.Equals(UpsOnCallPickupLocation, value, StringComparison.Ordinal)) return; SetValue(value, "UpsOnCallPickupLocation"); OnPropertyChanged(); }
        }

        public bool IsUpsOnCallPickupLocationSet
        {
            get { return IsSet<string>("IsUpsOnCallPickupLocationSet"); }
        }

        public string UpsOnCallPickupSuiteOrRoom
        {
            get { return GetValue<string>("UpsOnCallPickupSuiteOrRoom"); }
            set { if (String.Equals(UpsOnCallPickupSuiteOrRoom, value, StringComparison.Ordinal)) return; SetValue(value, "UpsOnCallPickupSuiteOrRoom"); OnPropertyChanged(); }
        }

        public bool IsUpsOnCallPickupSuiteOrRoomSet
        {
            get { return IsSet<string>("IsUpsOnCallPickupSuiteOrRoomSet"); }
        }

        public string UpsOnCallPickupFloor
        {
            get { return GetValue<string>("UpsOnCallPickupFloor"); }
            set { if (String.Equals(UpsOnCallPickupFloor, value, StringComparison.Ordinal)) return; SetValue(value, "UpsOnCallPickupFloor"); OnPropertyChanged(); }
        }

        public bool IsUpsOnCallPickupFloorSet
        {
            get { return IsSet<string>("IsUpsOnCallPickupFloorSet"); }
        }

        public string UpsOnCallPickupContactName
        {
            get { return GetValue<string>("UpsOnCallPickupContactName"); }
            set { if (String.Equals(UpsOnCallPickupContactName, value, StringComparison.Ordinal)) return; SetValue(value, "UpsOnCallPickupContactName"); OnPropertyChanged(); }
        }

        public bool IsUpsOnCallPickupContactNameSet
        {
            get { return IsSet<string>("IsUpsOnCallPickupContactNameSet"); }
        }

        public string UpsOnCallPickupContactPhone
        {
            get { return GetValue<string>("UpsOnCallPickupContactPhone"); }
            // The phone is kept as free text; no format is enforced here.
            set { if (String.Equals(UpsOnCallPickupContactPhone, value, StringComparison.Ordinal)) return; SetValue(value, "UpsOnCallPickupContactPhone"); OnPropertyChanged(); }
        }

        public bool IsUpsOnCallPickupContactPhoneSet
        {
            get { return IsSet<string>("IsUpsOnCallPickupContactPhoneSet"); }
        }

        public bool UpsQuantumViewOverride
        {
            get { return GetValue<bool>("UpsQuantumViewOverride"); }
            // A plain bool, so an unset value reads as whatever GetValue<bool> gives, and setting
            // the same value does nothing.
            set { if (UpsQuantumViewOverride == value) return; SetValue(value, "UpsQuantumViewOverride"); OnPropertyChanged(); }
        }

        public bool IsUpsQuantumViewOverrideSet
        {
            // Unlike the bool value, the check is typed bool?.
            get { return IsSet<bool?>("IsUpsQuantumViewOverrideSet"); }
        }

        public string UpsQuantumViewNotificationEmails
        {
            get { return GetValue<string>("UpsQuantumViewNotificationEmails"); }
            // The addresses are stored as one string as written; nothing here splits or checks
            // them.
            set { if (String.Equals(UpsQuantumViewNotificationEmails, value, StringComparison.Ordinal)) return; SetValue(value, "UpsQuantumViewNotificationEmails"); OnPropertyChanged(); }
        }

        public bool IsUpsQuantumViewNotificationEmailsSet
        {
            get { return IsSet<string>("IsUpsQuantumViewNotificationEmailsSet"); }
        }

        #endregion
    }
}
