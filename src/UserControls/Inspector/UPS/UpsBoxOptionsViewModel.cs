/*
 * Exposes UPS dry ice settings for boxes: an enabled flag and a weight. Each has an IsSet flag.
 * The accessors call the base GetValue, SetValue, IsSet and OnPropertyChanged without key
 * arguments, relying on the base class's defaults.
 */
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;
using System;

namespace ReadyShipper.UserControls.Inspector.UPS
{
    public class UpsBoxOptionsViewModel : InspectorBoxSectionViewModel
    {
        public UpsBoxOptionsViewModel()
        {
        }

        public UpsBoxOptionsViewModel(BulkObservableCollection<Box> boxes, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(boxes, issues)
        {
        }

        public bool DryIceEnabled
        {
            get { return this.GetValue<bool>(); }
            set
            {
                if (this.DryIceEnabled == value)
                    return;
                this.SetValue(value);
                this.OnPropertyChanged();
            }
        }

        public bool IsDryIceEnabledSet
        {
            get { return this.IsSet<bool?>(); }
        }

        public string DryIceWeight
        {
            // The weight is stored as a NativeDBWeight and shown as its ToString. If no weight is
            // stored, the null-conditional operator yields null.
            get { return this.GetValue<NativeDBWeight>()?.ToString(); }
            set
            {
                // The comparison is against the formatted text of the stored weight. Input that
                // names the same weight but is written differently still builds and stores a new
                // NativeDBWeight.
                if (string.Equals(this.DryIceWeight, value, StringComparison.Ordinal))
                    return;
                this.SetValue(new NativeDBWeight(value));
                this.OnPropertyChanged();
            }
        }

        public bool IsDryIceWeightSet
        {
            get { return this.IsSet<NativeDBWeight>(); }
        }
    }
}
