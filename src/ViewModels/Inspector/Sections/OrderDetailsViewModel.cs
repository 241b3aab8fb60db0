/*
 * Shows an order's identifying details in the inspector: order number, order date, import time,
 * and parent and child order id lists. The number and date are stored as plain strings. The id
 * lists are converted from List<NativeDBLong> to strings on every read. Import time is converted
 * both ways between a NativeDBLong holding Unix time and text. The order-number flag is derived
 * from the text itself rather than from IsSet.
 */
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public class OrderDetailsViewModel : InspectorOrderSectionViewModel
    {
        public string OrderNumber
        {
            get { return GetValue<String>(); }
            set
            {
                if (String.Equals(OrderNumber, value))
                    return;
                // Any exception from SetValue is swallowed, and the notifications below still run,
                // so the view re-reads whatever value was actually kept.
                try
                {
                    SetValue(value);
                    OnPropertyChanged("IsOrderNumberSet");
                }
                catch { }
                OnPropertyChanged();
            }
        }


        public Boolean IsOrderNumberSet
        {
            get 
            {
                // Empty text counts as unset here, so "" and null both give false.
                return !String.IsNullOrEmpty(OrderNumber);
            }
            set
            {
                if (IsOrderNumberSet == value)
                    return;

                OnPropertyChanged();
            }
        }




        public List<string> ParentOrderIds
        {
            // A null list yields a new empty list, never null; each read builds a fresh list, so
            // changes to it are not stored back.
            get { return GetValue<List<NativeDBLong>>()?.Select(p => p.ToString()).ToList() ?? new List<String>(); }
        }

        public Boolean IsParentOrderIdsSet
        {
            get { return IsSet<List<NativeDBLong>>(); }
        }





        public List<String> ChildOrderIds
        {
            get { return GetValue<List<NativeDBLong>>()?.Select(p => p.ToString()).ToList() ?? new List<String>(); }
        }

        public Boolean IsChildOrderIdsSet
        {
            get { return IsSet<List<NativeDBLong>>(); }
        }


        public string OrderDate
        {
            get { return GetValue<String>(); }
            set
            {
                if (String.Equals(OrderDate, value))
                    return;
                try
                {
                    SetValue(value);
                }
                catch { }
                OnPropertyChanged();
            }
        }

        public Boolean IsOrderDateSet
        {
            get { return IsSet<String>(); }
        }

        public string ImportTime
        {
            get { return GetValue<NativeDBLong>().UnixTimeToString(); }
            set
            {
                // The stored time is compared in its formatted form, so text that formats
                // identically returns early.
                if (String.Equals(ImportTime, value))
                    return;
                // The text is parsed as Unix time before storing.
                SetValue(NativeDBLong.ParseAsUnixTime(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsImportTimeSet
        {
            get { return IsSet<NativeDBLong>(); }
        }






        public OrderDetailsViewModel()
        { }


        public OrderDetailsViewModel(
            BulkObservableCollection<Order> orders,
            ConcurrentBulkObservableCollection<IssueRootViewModel> issues) : 
            base(orders,
                issues)
        { }
    }
}
