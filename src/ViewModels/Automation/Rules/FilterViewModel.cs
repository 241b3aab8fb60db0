/*
 * Turns an engine filter tree into editable nodes, with group nodes holding their children in
 * Childs and pointing back through Parent. Changing a node's kind resets its operator and adds or
 * drops children, and IsDirty reports changes anywhere below. TryToConvertToCordageFilter walks
 * the tree the other way through AutomationRuleBuilder and puts a refused value on the failing
 * node's Error. Bindings read that error through INotifyDataErrorInfo against Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.automation.enums;
using com.nortetor.cordage.plugins.automation.wizard;
using com.nortetor.cordage.plugins.automation.wizard.filter;
using com.nortetor.cordage.plugins.automation.wizard.filter.logical;
using com.nortetor.cordage.plugins.automation.wizard.filter.order;
using ReadyShipper.Annotations;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    /// <summary>
    /// One node of a rule's filter tree: either a condition (a filter kind, an operator and a
    /// value) or a group that joins its child filters with AND or OR.
    /// </summary>
    public class FilterViewModel : PropertyNotifier, INotifyDataErrorInfo
    {
        /// <summary>
        /// Read once from the rule builder; both FilterKinds and each node's Meta lookup use it,
        /// matching by name.
        /// </summary>
        private static readonly List<FilterMeta> Metas =
            UtilsHelper.ToNativeList<FilterMeta>(AutomationRuleBuilder.availableFilters);

        /// <summary>
        /// Every filter kind the editor offers, groups first.
        /// </summary>
        public static List<ComboValueItem> FilterKinds { get; } =
            Metas.Select(m => new ComboValueItem(m.getName(), m.getDisplayName())).ToList();

        private ComboValueItem _selectedKind;
        private ComboValueItem _selectedOperator;
        private string _value;
        private string _error;

        public FilterViewModel Parent { get; set; }

        /// <summary>
        /// Only group nodes keep children; SelectedKind clears them when the node becomes a
        /// condition.
        /// </summary>
        [CanBeDirty]
        public ObservableCollection<FilterViewModel> Childs { get; } = new ObservableCollection<FilterViewModel>();

        [CanBeDirty]
        public ComboValueItem SelectedKind
        {
            get => _selectedKind;
            set
            {
                if (Equals(_selectedKind, value))
                    return;

                // Stored before reading Operators, because Operators and IsGroup find the meta
                // through SelectedKind; setting it later would pick an operator of the old kind.
                _selectedKind = value;
                // A new kind starts with its first operator; a group always holds at least one
                // filter, and a condition holds none.
                SelectedOperator = Operators.FirstOrDefault();
                // The default child is a shipping status EQ UNFULFILLED condition whose Parent
                // points here; a group switched to another group kind, such as AND to OR, keeps
                // its children.
                if (IsGroup && Childs.Count == 0)
                    Childs.Add(new FilterViewModel(new ShippingStatusOrderFilter(StringOperator.EQ, ShippingStatus.UNFULFILLED)) { Parent = this });
                else if (!IsGroup)
                    Childs.Clear();
                OnPropertyChanged(nameof(IsGroup));
                OnPropertyChanged(nameof(Operators));
                OnPropertyChanged(nameof(SelectedKind));
            }
        }

        public bool IsGroup => Meta?.isLogical() ?? false;

        /// <summary>
        /// Built anew on each read, so items differ by reference between reads; ComboValueItem
        /// equality by value lets a stored operator still match. A group or unknown kind has no
        /// operators.
        /// </summary>
        public List<ComboValueItem> Operators =>
            IsGroup || Meta == null
                ? new List<ComboValueItem>()
                : Meta.isNumeric()
                    ? NumericOperator.values().Select(o => new ComboValueItem(o.name())).ToList()
                    : StringOperator.values().Select(o => new ComboValueItem(o.name())).ToList();

        [CanBeDirty]
        public ComboValueItem SelectedOperator
        {
            get => _selectedOperator;
            set
            {
                if (Equals(_selectedOperator, value))
                    return;

                _selectedOperator = value;
                OnPropertyChanged(nameof(SelectedOperator));
            }
        }

        [CanBeDirty]
        public string Value
        {
            get => _value;
            set
            {
                if (string.Equals(_value, value, StringComparison.Ordinal))
                    return;

                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Null when no kind is selected or its name matches no meta; such a node counts as a
        /// condition.
        /// </summary>
        private FilterMeta Meta => Metas.FirstOrDefault(m => m.getName() == SelectedKind?.Value);

        public FilterViewModel(Filter filter)
        {
            // Fields are set directly, not through the setters, so loading neither resets the
            // operator nor adds a default child; the kind is set first because Operators depends
            // on it.
            _selectedKind = FilterKinds.FirstOrDefault(k => k.Value == filter.getMeta().getName());
            _selectedOperator = Operators.FirstOrDefault(o => o.Value == filter.getOperator()?.name());
            _value = filter.getValue();

            // Only the two logical filters carry children; for any other filter childFilters is
            // null.
            var childFilters = (filter as AllOfThemFilter)?.getFilters() ?? (filter as AnyOfThemFilter)?.getFilters();
            foreach (var child in UtilsHelper.ToNativeList<Filter>(childFilters))
            {
                Childs.Add(new FilterViewModel(child) { Parent = this });
            }

            ClearDiff();
        }

        /// <summary>
        /// A node is dirty when it or any node below it is, checked recursively over a copy of
        /// Childs.
        /// </summary>
        public override bool IsDirty => base.IsDirty || Childs.ToList().Any(c => c.IsDirty);

        /// <summary>
        /// Makes the engine filter of this node and its children. A value the engine cannot read
        /// becomes this node's error; every child is converted even after one fails, so each shows
        /// its own error.
        /// </summary>
        public bool TryToConvertToCordageFilter(out Filter filter)
        {
            filter = null;

            if (IsGroup)
            {
                var filters = new List<Filter>();
                var converted = true;
                foreach (var child in Childs)
                {
                    // A failed child still adds its null filter, but the list is dropped when
                    // converted ends false.
                    converted &= child.TryToConvertToCordageFilter(out var childFilter);
                    filters.Add(childFilter);
                }

                if (!converted)
                    return false;

                // An AnyOfThem meta gives the OR group; any other group kind gives AllOfThem, the
                // AND group.
                filter = Meta.getName() == AnyOfThemFilter.META.getName()
                    ? new AnyOfThemFilter(filters.ToJavaList())
                    : (Filter)new AllOfThemFilter(filters.ToJavaList());
                return true;
            }

            try
            {
                // A missing meta throws inside the try, so it lands on Error like a bad value; an
                // operator name matching no enum value passes null to the builder.
                filter = Meta == null
                    ? throw new InvalidValueException("Choose what to filter by.")
                    : Meta.isNumeric()
                        ? AutomationRuleBuilder.makeNumericFilter(Meta.getName(), NumericOperator.values().FirstOrDefault(o => o.name() == SelectedOperator?.Value), Value)
                        : AutomationRuleBuilder.makeStringFilter(Meta.getName(), StringOperator.values().FirstOrDefault(o => o.name() == SelectedOperator?.Value), Value);
                return true;
            }
            catch (InvalidValueException ex)
            {
                // Only InvalidValueException is caught; other exceptions from the builder reach
                // the caller.
                Error = ex.getMessage();
                return false;
            }
        }

        #region INotifyDataErrorInfo members

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => !string.IsNullOrEmpty(_error);

        public IEnumerable GetErrors(string propertyName)
        {
            // Errors are reported only against Value, whatever caused them, such as a missing
            // kind.
            return nameof(Value) == propertyName ? new List<string> { _error } : new List<string>();
        }

        public string Error
        {
            get => _error;
            set
            {
                if (_error == value)
                    return;

                _error = value;
                OnPropertyChanged(nameof(HasErrors));
                OnPropertyChanged(nameof(Error));
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Value)));
            }
        }

        /// <summary>
        /// Clears the errors of this node and of every node below it.
        /// </summary>
        internal void ClearErrors()
        {
            Error = null;
            Childs.ToList().ForEach(c => c.ClearErrors());
        }

        #endregion
    }
}
