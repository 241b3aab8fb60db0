/*
 * Exposes one order item's details to the inspector as bindable properties, converting stored
 * native values into display strings and back. Each item property reads through the base section's
 * GetValue helper and writes through SetValue, then raises its own change notification; the
 * matching IsSet properties report whether a value is present. BoxNumber and ItemIndex are plain
 * local state, not stored through SetValue, and identify which item this section shows. Together
 * they limit the issues the base class attaches to this section through IsRelatedToIssue.
 */
using System;
using System.ComponentModel;
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using System.Text.RegularExpressions;
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.NativeDBTypes;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    /// <summary>
    /// Inspector section for a single order item, built on the generic section base over OrderItem
    /// with an issue collection; all item fields go through the base helpers by string name.
    /// </summary>
    public class OrderItemDetailsViewModel : InspectorSectionViewModel<OrderItem>
    {
        /// <summary>
        /// Box position and item position used only for issue matching; they are kept here rather
        /// than written through SetValue.
        /// </summary>
        private int _boxNumber;
        private int _itemIndex;
        /// <summary>
        /// Pure UI state for whether the item options area is expanded; it is never written to the
        /// item.
        /// </summary>
        private bool _isItemOptionsExpanded;

        public int BoxNumber
        {
            get { return _boxNumber; }
            set
            {
                // The equality guard keeps redundant assignments from raising PropertyChanged, so
                // two-way bindings that echo the same value back do not loop.
                if (_boxNumber == value) return;
                _boxNumber = value;
                OnPropertyChanged("BoxNumber");
            }
        }

        public int ItemIndex
        {
            get { return _itemIndex; }
            set
            {
                if (_itemIndex == value) return;
                _itemIndex = value;
                OnPropertyChanged("ItemIndex");
            }
        }

        public bool IsItemOptionsExpanded
        {
            get { return _isItemOptionsExpanded; }
            set
            {
                if (_isItemOptionsExpanded == value) return;
                _isItemOptionsExpanded = value;
                OnPropertyChanged("IsItemOptionsExpanded");
            }
        }

        public NativeDBInt Quantity
        {
            // Returns the wrapped native integer as is, so callers must check IsSet or the wrapper
            // itself to tell "unset" from a real quantity.
            get { return GetValue<NativeDBInt>("Quantity"); }
            set
            {
                // Static object.Equals copes with null on either side before deferring to the
                // wrapper's own Equals, so a null assignment does not throw here.
                if (Equals(Quantity, value)) return;
                SetValue(value, "Quantity");
                OnPropertyChanged("Quantity");
            }
        }
        public bool IsQuantitySet
        {
            get { return IsSet<NativeDBInt>("IsQuantitySet"); }
        }

        public string Description
        {
            // The argument passed to ToString is a fallback display text, so the bound string may
            // be "No description" rather than the stored value.
            get { return GetValue<NativeDBString>("Description").ToString("No description"); }
            set
            {
                // The check compares against the getter's formatted text, not the raw stored
                // value, so an incoming string equal to whatever is currently shown is treated as
                // no change and nothing is stored.
                if (string.Equals(Description, value, StringComparison.Ordinal)) return;
                SetValue(new NativeDBString(value), "Description");
                OnPropertyChanged("Description");
            }
        }
        public bool IsDescriptionSet
        {
            get { return IsSet<NativeDBString>("IsDescriptionSet"); }
        }
        public string Weight
        {
            // The null-conditional means the bound string is null, not an exception, when GetValue
            // yields no wrapper.
            get { return GetValue<NativeDBWeight>()?.ToString(); }
            set
            {
                if (string.Equals(Weight, value, StringComparison.Ordinal)) return;
                // The raw text is handed straight to the NativeDBWeight constructor, which parses
                // it; this setter does no validation of its own.
                SetValue(new NativeDBWeight(value), "Weight");
                OnPropertyChanged("Weight");
            }
        }
        public bool IsWeightSet
        {
            get { return IsSet<NativeDBWeight>("IsWeightSet"); }
        }

        public bool IsPartNumberSet
        {
            get { return IsSet<NativeDBString>("IsPartNumberSet"); }
        }

        public string PartNumber
        {
            get { return GetValue<NativeDBString>("PartNumber").ToString(""); }
            set
            {
                if (string.Equals(PartNumber, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "PartNumber");
                // DisplayPartNumber is derived from PartNumber and has no setter, so this
                // notification is the only way bindings to it learn that it changed.
                OnPropertyChanged("DisplayPartNumber");
                OnPropertyChanged("PartNumber");
            }
        }

        public string DisplayPartNumber
        {
            // Removes every tab, line feed and carriage return but keeps spaces; for example
            // "AB\r\n 12" becomes "AB 12", which keeps a pasted multi-line value on one display
            // line.
            get { return Regex.Replace(PartNumber, @"\t|\n|\r", ""); }
        }

        public bool IsCodeSet
        {
            get { return IsSet<NativeDBString>("IsCodeSet"); }
        }

        public string Code
        {
            // An empty-string fallback means an unset code and an explicitly empty one look the
            // same to bindings; use IsCodeSet to tell them apart.
            get { return GetValue<NativeDBString>("Code").ToString(""); }
            set
            {
                if (string.Equals(Code, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "Code");
                OnPropertyChanged("Code");
            }
        }

        public bool IsPickLocationSet
        {
            get { return IsSet<NativeDBString>("IsPickLocationSet"); }
        }

        public string PickLocation
        {
            // Same empty-string fallback pattern as Code; the explicit cast to NativeDBString is
            // used in the setter for conversion.
            get { return GetValue<NativeDBString>("PickLocation").ToString(""); }
            set
            {
                if (string.Equals(PickLocation, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "PickLocation");
                OnPropertyChanged("PickLocation");
            }
        }

        public bool IsUrlSet
        {
            get { return IsSet<NativeDBString>("IsUrlSet"); }
        }

        public string Link
        {
            get { return GetValue<NativeDBString>("Link").ToString(""); }
            set
            {
                if (string.Equals(Link, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "Link");
                OnPropertyChanged("Link");
            }
        }

        public bool IsLinkSet
        {
            get { return IsSet<NativeDBString>("IsLinkSet"); }
        }

        public bool IsOriginCountryCodeSet
        {
            get { return IsSet<NativeDBString>("IsOriginCountryCodeSet"); }
        }

        public bool IsImageLinkSet
        {
            get { return IsSet<NativeDBString>("IsImageLinkSet"); }
        }
        public string ImageLink
        {
            get { return GetValue<NativeDBString>("ImageLink").ToString(""); }
            set
            {
                if (string.Equals(ImageLink, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "ImageLink");
                OnPropertyChanged("ImageLink");
            }
        }

        /// <summary>
        /// Stored as free text; nothing in this class checks its format or length.
        /// </summary>
        public string OriginCountryCode
        {
            get { return GetValue<NativeDBString>("OriginCountryCode").ToString(""); }
            set
            {
                if (string.Equals(OriginCountryCode, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "OriginCountryCode");
                OnPropertyChanged("OriginCountryCode");
            }
        }

        public bool IsCommodityCodeSet
        {
            get { return IsSet<NativeDBString>("IsCommodityCodeSet"); }
        }
        public string CommodityCode
        {
            get { return GetValue<NativeDBString>("CommodityCode").ToString(""); }
            set
            {
                if (string.Equals(CommodityCode, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "CommodityCode");
                OnPropertyChanged("CommodityCode");
            }
        }

        public bool IsNetcostCodeSet
        {
            get { return IsSet<NativeDBString>("IsNetcostCodeSet"); }
        }
        public string NetcostCode
        {
            get { return GetValue<NativeDBString>("NetcostCode").ToString(""); }
            set
            {
                if (string.Equals(NetcostCode, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "NetcostCode");
                OnPropertyChanged("NetcostCode");
            }
        }

        public bool IsProducerInfoSet
        {
            get { return IsSet<NativeDBString>("IsProducerInfoSet"); }
        }

        public string ProducerInfo
        {
            get { return GetValue<NativeDBString>("ProducerInfo").ToString(""); }
            set
            {
                if (string.Equals(ProducerInfo, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "ProducerInfo");
                OnPropertyChanged("ProducerInfo");
            }
        }

        public bool IsPreferenceCriteriaCodeSet
        {
            get { return IsSet<NativeDBString>("IsPreferenceCriteriaCodeSet"); }
        }

        public string PreferenceCriteriaCode
        {
            get { return GetValue<NativeDBString>("PreferenceCriteriaCode").ToString(""); }
            set
            {
                if (string.Equals(PreferenceCriteriaCode, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "PreferenceCriteriaCode");
                OnPropertyChanged("PreferenceCriteriaCode");
            }
        }

        public bool IsScheduleBCommodityCodeSet
        {
            get { return IsSet<NativeDBString>("IsScheduleBCommodityCodeSet"); }
        }

        public string ScheduleBCommodityCode
        {
            get { return GetValue<NativeDBString>("ScheduleBCommodityCode").ToString(""); }
            set
            {
                if (string.Equals(ScheduleBCommodityCode, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "ScheduleBCommodityCode");
                OnPropertyChanged("ScheduleBCommodityCode");
            }
        }

        public bool IsExportTypeCodeSet
        {
            get { return IsSet<NativeDBString>("IsExportTypeCodeSet"); }
        }

        public string ExportTypeCode
        {
            get { return GetValue<NativeDBString>("ExportTypeCode").ToString(""); }
            set
            {
                if (string.Equals(ExportTypeCode, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "ExportTypeCode");
                OnPropertyChanged("ExportTypeCode");
            }
        }

        public bool IsConditionSet
        {
            get { return IsSet<NativeDBString>("IsConditionSet"); }
        }

        public string Condition
        {
            get { return GetValue<NativeDBString>("Condition").ToString(""); }
            set
            {
                if (string.Equals(Condition, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBString)value, "Condition");
                OnPropertyChanged("Condition");
            }
        }

        /// <summary>
        /// Stored as a Unix timestamp in a NativeDBLong and shown as a short date string in the
        /// current culture.
        /// </summary>
        public string NetcostBeginDate
        {
            get
            {
                var val = GetValue<NativeDBLong>();
                // An unset value returns an empty string instead of converting 0, which would
                // otherwise show the Unix epoch date.
                if (!val.IsSet) return string.Empty;
                // ToShortDateString drops the time of day, so any time stored with the timestamp
                // is not visible here.
                return UtilsHelper.FromUnixTime(val.AsLong(0)).ToShortDateString();
            }
            set
            {
                // Comparing culture-formatted date strings means retyping the date already shown
                // is a no-op even when the stored timestamp has a nonzero time part.
                if (string.Equals(NetcostBeginDate, value, StringComparison.Ordinal)) return;
                // UtilsHelper.ToUnixTimestamp parses the text; how it handles empty or unparsable
                // input is decided there, not here.
                SetValue((NativeDBLong)UtilsHelper.ToUnixTimestamp(value), "NetcostBeginDate");
                OnPropertyChanged("NetcostBeginDate");
            }
        }

        public bool IsNetcostBeginDateSet
        {
            get { return IsSet<NativeDBLong>("IsNetcostBeginDateSet"); }
        }
        public string NetcostEndDate
        {
            get
            {
                var val = GetValue<NativeDBLong>();
                // Same unset guard as NetcostBeginDate, so an empty end date is shown as blank,
                // not as the epoch.
                if (!val.IsSet) return string.Empty;
                return UtilsHelper.FromUnixTime(val.AsLong(0)).ToShortDateString();
            }
            set
            {
                if (string.Equals(NetcostEndDate, value, StringComparison.Ordinal)) return;
                SetValue((NativeDBLong)UtilsHelper.ToUnixTimestamp(value), "NetcostEndDate");
                OnPropertyChanged("NetcostEndDate");
            }
        }

        public bool IsNetcostEndDateSet
        {
            get { return IsSet<NativeDBLong>("IsNetcostEndDateSet"); }
        }

        public bool IsJointProductionSet
        {
            get { return IsSet<bool>("IsJointProductionSet"); }
        }

        public bool JointProduction
        {
            // Uses a plain bool, so an unset value reads as false; IsJointProductionSet is the
            // only way to tell unset from false.
            get { return GetValue<bool>("JointProduction"); }
            set
            {
                if (JointProduction == value) return;
                SetValue(value, "JointProduction");
                OnPropertyChanged("JointProduction");
            }
        }

        public bool IsUnitPriceSet
        {
            get { return IsSet<NativeDBMoney>("IsUnitPriceSet"); }
        }

        public string UnitPrice
        {
            // The null-conditional returns null when no money wrapper is present; otherwise
            // ToString("") gives an empty fallback for an unset amount.
            get { return GetValue<NativeDBMoney>()?.ToString(""); }
            set
            {
                if (string.Equals(UnitPrice, value, StringComparison.Ordinal)) return;
                // The text is parsed by the NativeDBMoney constructor, so its currency and format
                // rules apply.
                SetValue(new NativeDBMoney(value), "UnitPrice");
                OnPropertyChanged("UnitPrice");
            }
        }

        /// <summary>
        /// Summary line built from the raw weight and description wrappers, not from the Weight and
        /// Description properties, so the "No description" fallback never appears here.
        /// </summary>
        public string WeightAndDescription
        {
            get {
                var weight = GetValue<NativeDBWeight>("Weight");
                var description = GetValue<NativeDBString>("Description");

                // With a weight shown as "2 lb" and description "Widget", the result is "2 lb ea.,
                // Widget"; a weight alone gives "2 lb ea.", a description alone gives "Widget",
                // and neither gives null so a binding can hide the line.
                if (weight.IsSet && !description.IsEmptyOrNA)
                    return $"{weight} ea., {description}";
                if (weight.IsSet)
                    return $"{weight} ea.";
                if (!description.IsEmptyOrNA)
                    return description.ToString();
                return null;
            }
        }

        /// <summary>
        /// Starts with a new empty item collection, chaining down to the full constructor so every
        /// path reaches the base the same way.
        /// </summary>
        public OrderItemDetailsViewModel()
            : this(new BulkObservableCollection<OrderItem>())
        {
        }

        /// <summary>
        /// Supplies a new empty issue collection so the section works without outside issue
        /// tracking.
        /// </summary>
        public OrderItemDetailsViewModel(BulkObservableCollection<OrderItem> items)
            : this(items, new ConcurrentBulkObservableCollection<IssueRootViewModel>())
        {
        }

        public OrderItemDetailsViewModel(BulkObservableCollection<OrderItem> items, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(items, issues)
        {
        }

        /// <summary>
        /// Each check must pass, so an issue belongs here only when it targets an order item in the
        /// same visible box and at the same item index, and the base check also passes.
        /// </summary>
        protected override bool IsRelatedToIssue(NativeOrderIssue issue)
        {
            // The cheap field comparisons come first and short-circuit, so the base check runs
            // only for issues already known to point at this item; BoxNumber and ItemIndex must be
            // set before matching means anything, and nothing in their setters re-runs it.
            return issue.Type == NativeOrderIssue.SubjectType.OrderItem &&
                   issue.VisibleBoxNumber == BoxNumber &&
                   issue.ItemIndex == ItemIndex &&
                   base.IsRelatedToIssue(issue);
        }
    }
}
