/*
 * Wraps a GenieIssue from the order library as a bindable node in a tree of issues, raising change
 * notifications through PropertyNotifier. The constructor works out what kind of object the issue
 * is about (order, box or item), turns the issue's field into a list of property names through
 * that kind's KvoKeys table, and records the box number and item position. A node built without a
 * GenieIssue counts as a root; other nodes keep their Parent and collect children in ChildIssues.
 * IsAddressIssue and IsFieldAvailable are computed from PropertyNames on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.nortetor.cordage.plugins.genie;
using com.nortetor.cordage.orders;
using ReadyShipper.Enumerators;
using ReadyShipper.Utils.Extensions;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model
{
    public class NativeOrderIssue : PropertyNotifier
    {
        public enum SubjectType
        {
            Order,
            Box,
            OrderItem,
            Unknown
        }

        private string _image;
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                // An ordinal comparison means only an exact change raises a notification;
                // assigning the same text again does nothing.
                if (String.Equals(_image, value, StringComparison.Ordinal) == true)
                    return;
                _image = value;
                OnPropertyChanged("Image");
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (String.Equals(_description, value, StringComparison.Ordinal) == true)
                    return;
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (String.Equals(_displayName, value, StringComparison.Ordinal) == true)
                    return;
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public SubjectType Type { get; }

        private List<string> _propertyNames;
        public List<string> PropertyNames
        {
            get
            {
                return _propertyNames;
            }
            set
            {
                // This compares list references, so assigning a different list with the same names
                // still notifies, while editing the current list in place raises nothing.
                if (Object.Equals(_propertyNames, value) == true)
                    return;
                _propertyNames = value;
                // Both flags are computed from PropertyNames, so bound views must be told to read
                // them again whenever the list is replaced.
                OnPropertyChanged("IsAddressIssue");
                OnPropertyChanged("IsFieldAvailable");
                OnPropertyChanged("PropertyNames");
            }
        }

        public int? VisibleBoxNumber { get; }

        public int? ItemIndex { get; }

        /// <summary>
        /// Builds a root node: no issue and no parent, so IsRootOfIssues is true and Type is
        /// Unknown.
        /// </summary>
        public NativeOrderIssue() : this(null, null)
        {

        }

        private ObservableCollection<NativeOrderIssue> _childIssues;
        public ObservableCollection<NativeOrderIssue> ChildIssues
        {
            get
            {
                return _childIssues;
            }
            set
            {
                if (Object.Equals(_childIssues, value) == true)
                    return;
                _childIssues = value;
                OnPropertyChanged("ChildIssues");
            }
        }

        private GenieIssue _cordageOrderIssue;

        public GenieIssue CordageOrderIssue
        {
            get
            {
                return _cordageOrderIssue;
            }
            private set
            {
                if (Object.Equals(_cordageOrderIssue, value) == true)
                    return;
                _cordageOrderIssue = value;
                // IsRootOfIssues depends on this field, so it is notified together with it.
                OnPropertyChanged("IsRootOfIssues");
                OnPropertyChanged("CordageOrderIssue");
            }
        }

        private NativeOrderIssue _parent;

        public NativeOrderIssue Parent
        {
            get
            {
                return _parent;
            }
            private set
            {
                if (Object.Equals(_parent, value) == true)
                    return;
                _parent = value;
                OnPropertyChanged("Parent");
            }
        }

        public NativeOrderIssue(GenieIssue cordageIssue, NativeOrderIssue parent)
        {
            _childIssues = new ObservableCollection<NativeOrderIssue>();

            CordageOrderIssue = cordageIssue;
            Parent = parent;
            // GetSubjectType reads CordageOrderIssue, so the issue must be assigned before this
            // line runs.
            Type = GetSubjectType();
            // The custom field key wins; the property name is used only when the key is null, and
            // both may be null.
            String fieldName = (cordageIssue?.field?.getCustomFieldKey()) ?? cordageIssue?.field?.getPropertyName();
            // The table lookup runs only when the subject kind matches and the key is present; for
            // example, a box issue whose key is in Box.KvoKeys gets that entry's names copied into
            // a new list.
            if (this.Type == SubjectType.Order && String.IsNullOrEmpty(fieldName) == false && Order.KvoKeys.ContainsKey(fieldName) == true)
            {
                this.PropertyNames = Order.KvoKeys[fieldName].ToList();
            }
            else if (this.Type == SubjectType.Box && String.IsNullOrEmpty(fieldName) == false && Box.KvoKeys.ContainsKey(fieldName) == true)
            {
                this.PropertyNames = Box.KvoKeys[fieldName].ToList();
            }
            else if (this.Type == SubjectType.OrderItem && String.IsNullOrEmpty(fieldName) == false && OrderItem.KvoKeys.ContainsKey(fieldName) == true)
            {
                this.PropertyNames = OrderItem.KvoKeys[fieldName].ToList();
            }
            else
            {
                // Unknown subjects, empty names and keys missing from the table all end here with
                // a single name whose first letter is capitalised.
                this.PropertyNames = new List<string> { fieldName.ToUpperFirstLetter() };
            }
            // For a box this is the box's own number, and for an item it is the number of the
            // item's box; for any other subject it is null.
            VisibleBoxNumber = (cordageIssue?.subject as com.nortetor.cordage.orders.OrderBox)?.getVisibleBoxNumber() ?? (cordageIssue?.subject as com.nortetor.cordage.orders.OrderItem)?.getBox()?.getVisibleBoxNumber();
            // Gives the item's position in its box's item bag, and is null unless the subject is
            // an item with a box.
            ItemIndex = (cordageIssue?.subject as com.nortetor.cordage.orders.OrderItem)?.getBox()?.getItemsBag().indexOf(this.GetSubject());
        }

        public bool IsRootOfIssues
        {
            get
            {
                return CordageOrderIssue == null;
            }
        }

        public bool IsAddressIssue
        {
            get
            {
                // True when any property name is spelled exactly like one of these four
                // AddressType members.
                return PropertyNames.Contains(AddressType.ShipTo.ToString())
                    || PropertyNames.Contains(AddressType.ShipFrom.ToString())
                    || PropertyNames.Contains(AddressType.AlternateShipFrom.ToString())
                    || PropertyNames.Contains(AddressType.BillTo.ToString());
            }
        }

        public bool IsFieldAvailable
        {
            get
            {
                // A list whose names are all null, empty or whitespace gives false.
                return PropertyNames.Any(pn => !String.IsNullOrWhiteSpace(pn));
            }
        }

        private SubjectType GetSubjectType()
        {
            // A missing issue or a missing subject, as well as a subject of any type not checked
            // below, maps to Unknown.
            if (CordageOrderIssue == null || CordageOrderIssue.subject == null) return SubjectType.Unknown;
            if (CordageOrderIssue.subject is com.nortetor.cordage.orders.Order) return SubjectType.Order;
            if (CordageOrderIssue.subject is com.nortetor.cordage.orders.OrderBox) return SubjectType.Box;
            if (CordageOrderIssue.subject is com.nortetor.cordage.orders.OrderItem) return SubjectType.OrderItem;
            return SubjectType.Unknown;
        }

        public object GetSubject()
        {
            return CordageOrderIssue?.subject;
        }
    }
}
