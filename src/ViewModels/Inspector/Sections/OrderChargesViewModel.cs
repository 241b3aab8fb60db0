/*
 * Presents an order's charge amounts as strings in two tiers, imported figures and working
 * figures, covering subtotal, shipping and handling, tax and total. It also exposes a billing
 * status chosen from a fixed list of display names. Money values are read with
 * GetValue<NativeDBMoney>() and written by building a NativeDBMoney from the entered text. Setting
 * an imported figure also assigns the same text to its working counterpart, so the change flows
 * down. Editing a working figure leaves the imported one untouched. Each working figure's Is...Set
 * flag is asked about the matching imported name.
 */
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using System;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public class OrderChargesViewModel : InspectorOrderSectionViewModel
    {
        public string ImportedSubTotal
        {
            get { return GetValue<NativeDBMoney>().ToString(); }
            set
            {
                if (String.Equals(ImportedSubTotal, value))
                    return;
                // The imported value is stored first. Then the same text goes through SubTotal's
                // setter, which does its own equality check and notification. For example, setting
                // "12.50" while SubTotal holds "10.00" stores both, and SubTotal's notification is
                // raised before this property's.
                SetValue(new NativeDBMoney(value));
                SubTotal = value;
                OnPropertyChanged();
            }
        }

        public Boolean IsImportedSubTotalSet
        {
            get { return IsSet<NativeDBMoney>(); }
        }




        public string BillingStatus
        {
            // Billing status is stored as a plain String, not wrapped in a NativeDB type like the
            // money fields.
            get { return GetValue<String>(); }
            set
            {
                if (String.Equals(BillingStatus, value))
                    return;
                SetValue(value);
                // IsBillingStatusSet has no setter and depends on the value just stored, so it is
                // raised by name here, ahead of BillingStatus's own notification.
                OnPropertyChanged("IsBillingStatusSet");
                OnPropertyChanged();
            }
        }

        public Boolean IsBillingStatusSet
        {
            get { return IsSet<String>(); }
        }

        public string[] BillingStatusList
        {
            // Each read returns the BillingStatus display names. The setter stores nothing: it
            // only raises a notification when the assigned array is a different reference, since
            // arrays do not override Equals.
            get { return com.nortetor.cordage.orders.BillingStatus.getDisplayNames(); }
            set
            {
                if (Object.Equals(BillingStatusList, value))
                    return;
                OnPropertyChanged();
            }
        }


        public string ImportedSnH
        {
            get { return GetValue<NativeDBMoney>().ToString(); }
            set
            {
                if (String.Equals(ImportedSnH, value))
                    return;
                SetValue(new NativeDBMoney(value));
                // As with the subtotal, the SnH setter runs before this property's notification;
                // it returns early if SnH already holds the same text.
                SnH = value;
                OnPropertyChanged();
            }
        }

        public Boolean IsImportedSnHSet
        {
            get { return IsSet<NativeDBMoney>(); }
        }




        public string ImportedTax
        {
            get { return GetValue<NativeDBMoney>().ToString(); }
            set
            {
                if (String.Equals(ImportedTax, value))
                    return;
                SetValue(new NativeDBMoney(value));
                Tax = value;
                OnPropertyChanged();
            }
        }

        public Boolean IsImportedTaxSet
        {
            get { return IsSet<NativeDBMoney>(); }
        }


        public string ImportedTotal
        {
            get { return GetValue<NativeDBMoney>().ToString(); }
            set
            {
                if (String.Equals(ImportedTotal, value))
                    return;
                SetValue(new NativeDBMoney(value));
                // Total is overwritten with the imported text even if it was edited by hand
                // before.
                Total = value;
                OnPropertyChanged();
            }
        }

        public Boolean IsImportedTotalSet
        {
            get { return IsSet<NativeDBMoney>(); }
        }




        public string SubTotal
        {
            get { return GetValue<NativeDBMoney>().ToString(); }
            set
            {
                if (String.Equals(SubTotal, value))
                    return;
                SetValue(new NativeDBMoney(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsSubTotalSet
        {
            // This getter names "ImportedSubTotal" explicitly, unlike the imported flags, so
            // SubTotal counts as set according to that imported value.
            get { return IsSet<NativeDBMoney>("ImportedSubTotal"); }
        }



        public string SnH
        {
            get { return GetValue<NativeDBMoney>().ToString(); }
            set
            {
                if (String.Equals(SnH, value))
                    return;
                SetValue(new NativeDBMoney(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsSnHSet
        {
            get { return IsSet<NativeDBMoney>("ImportedSnH"); }
        }


        public string Tax
        {
            get { return GetValue<NativeDBMoney>().ToString(); }
            set
            {
                if (String.Equals(Tax, value))
                    return;
                SetValue(new NativeDBMoney(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsTaxSet
        {
            get { return IsSet<NativeDBMoney>("ImportedTax"); }
        }



        public string Total
        {
            get { return GetValue<NativeDBMoney>().ToString(); }
            set
            {
                if (String.Equals(Total, value))
                    return;
                SetValue(new NativeDBMoney(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsTotalSet
        {
            // Total's flag follows ImportedTotal in the same way, so clearing the imported value
            // can make a hand-entered Total report as unset.
            get { return IsSet<NativeDBMoney>("ImportedTotal"); }
        }




        public OrderChargesViewModel()
        { }


        /// <summary>
        /// Both collections are passed unchanged to the base; no charge values are read or seeded
        /// here.
        /// </summary>
        public OrderChargesViewModel(
            BulkObservableCollection<Order> orders,
            ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders,
                issues)
        { }
    }
}
