/*
 * Exposes ten free-text order fields to the inspector as string properties: customer number, PO
 * number, invoice number, payment, two references and five custom fields. Each field is paired
 * with a read-only flag saying whether a value is present. Every property reads through the
 * inherited GetValue<NativeDBString>() and turns the result into text with ToString. Every write
 * wraps the new text in a NativeDBString and hands it to SetValue. The class holds no fields of
 * its own, so all state lives behind the inherited accessors of InspectorOrderSectionViewModel,
 * and the same getter/setter shape repeats for every field.
 */
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using System;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public class CustomValuesViewModel : InspectorOrderSectionViewModel
    {




        public string CustomerNo
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                // The check goes through the getter, so the new text is compared with the string
                // form of the stored value. String.Equals on two strings is ordinal and treats two
                // nulls as equal, so entering "C100" over "C100" returns before any write or
                // notification.
                if (String.Equals(CustomerNo, value))
                    return;
                // The NativeDBString is built only once the value is known to differ, so unchanged
                // input never reaches SetValue.
                SetValue(new NativeDBString(value));
                // Notification comes after the write, so a listener that re-reads CustomerNo sees
                // the stored value.
                OnPropertyChanged();
            }
        }

        public Boolean IsCustomerNoSet
        {
            // This flag has no setter, so bindings can only observe it; the CustomerNo setter
            // raises no notification for it.
            get { return IsSet<NativeDBString>(); }
        }



        public string PONumber
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(PONumber, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsPONumberSet
        {
            get { return IsSet<NativeDBString>(); }
        }


        public string InvoiceNo
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(InvoiceNo, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsInvoiceNoSet
        {
            get { return IsSet<NativeDBString>(); }
        }



        /// <summary>
        /// Payment is held as free text in a NativeDBString like the other fields, with no numeric
        /// parsing.
        /// </summary>
        public string Payment
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(Payment, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsPaymentSet
        {
            get { return IsSet<NativeDBString>(); }
        }




        /// <summary>
        /// Reference1 and Reference2 are independent: setting one neither writes nor notifies for
        /// the other.
        /// </summary>
        public string Reference1
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(Reference1, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsReference1Set
        {
            get { return IsSet<NativeDBString>(); }
        }


        public string Reference2
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(Reference2, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsReference2Set
        {
            get { return IsSet<NativeDBString>(); }
        }




        /// <summary>
        /// CustomField1 through CustomField5 differ only in name, so a change to one of these
        /// accessors should be repeated across all five.
        /// </summary>
        public string CustomField1
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(CustomField1, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsCustomField1Set
        {
            get { return IsSet<NativeDBString>(); }
        }




        public string CustomField2
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(CustomField2, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsCustomField2Set
        {
            get { return IsSet<NativeDBString>(); }
        }



        public string CustomField3
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(CustomField3, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsCustomField3Set
        {
            get { return IsSet<NativeDBString>(); }
        }


        public string CustomField4
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(CustomField4, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsCustomField4Set
        {
            get { return IsSet<NativeDBString>(); }
        }



        /// <summary>
        /// CustomField5 closes the repeated block and works the same way as the four slots before
        /// it.
        /// </summary>
        public string CustomField5
        {
            get { return GetValue<NativeDBString>().ToString(); }
            set
            {
                if (String.Equals(CustomField5, value))
                    return;
                SetValue(new NativeDBString(value));
                OnPropertyChanged();
            }
        }

        public Boolean IsCustomField5Set
        {
            get { return IsSet<NativeDBString>(); }
        }





        /// <summary>
        /// This constructor implicitly calls the base's parameterless constructor and passes no
        /// collections.
        /// </summary>
        public CustomValuesViewModel()
        { }


        /// <summary>
        /// Both collections go straight to the base constructor; this class adds nothing else to
        /// construction.
        /// </summary>
        public CustomValuesViewModel(
            BulkObservableCollection<Order> orders,
            ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders,
                issues)
        { }
    }
}
