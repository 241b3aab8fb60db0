/*
 * Wraps a Packaging record as an editable table row. Each text property reads a field of the
 * wrapped record as a string, writes back by casting the string to that field's native type, and
 * raises a change only when the value differs. The row also tracks a content status and a
 * synchronized flag. That flag turns on when the wrapped record reports its own source was
 * replaced, and the subscription that sets it moves along whenever the wrapped record itself is
 * swapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Constants;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Packagings;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Tables;

namespace ReadyShipper.ViewModels.Settings.Packagings
{
    public class PackagingViewModel : PropertyNotifier<Packaging>, IRowViewModelStatus
    {
        private RowViewModelStatus _contentStatus;
        private bool _isSynchronized;

        public string Name
        {
            // With no record wrapped, the getter returns null and the setter stores nothing but
            // still raises the change.
            get => _source?.Name.ToString();
            set
            {
                // The comparison is against the current string form of the stored value and is
                // ordinal, so a value that differs only in letter case is still written.
                if (string.Equals(Name, value, StringComparison.Ordinal))
                    return;
                if (_source != null)
                    _source.Name = (NativeDBString)value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string Description
        {
            get => _source?.Description.ToString();
            set
            {
                if (string.Equals(Description, value, StringComparison.Ordinal))
                    return;
                if (_source != null)
                    _source.Description = (NativeDBString)value;
                OnPropertyChanged(nameof(Description));
            }
        }
        public string Length
        {
            get => _source?.Length.ToString();
            set
            {
                if (string.Equals(Length, value, StringComparison.Ordinal))
                    return;
                // The cast turns the text into the length type, and what text it accepts is up to
                // that type; Width and Height take the same path.
                if (_source != null)
                    _source.Length = (NativeDBLength)value;
                OnPropertyChanged(nameof(Length));
            }
        }
        public string Width
        {
            get => _source?.Width.ToString();
            set
            {
                if (string.Equals(Width, value, StringComparison.Ordinal))
                    return;
                if (_source != null)
                    _source.Width = (NativeDBLength)value;
                OnPropertyChanged(nameof(Width));
            }
        }
        public string Height
        {
            get => _source?.Height.ToString();
            set
            {
                if (string.Equals(Height, value, StringComparison.Ordinal))
                    return;
                if (_source != null)
                    _source.Height = (NativeDBLength)value;
                OnPropertyChanged(nameof(Height));
            }
        }
        public string Weight
        {
            get => _source?.Weight.ToString();
            set
            {
                if (string.Equals(Weight, value, StringComparison.Ordinal))
                    return;
                if (_source != null)
                    _source.Weight = (NativeDBWeight)value;
                OnPropertyChanged(nameof(Weight));
            }
        }
        public string PackageType
        {
            get => _source?.PackageType.ToString();
            set
            {
                if (string.Equals(PackageType, value, StringComparison.Ordinal))
                    return;
                if (_source != null)
                    _source.PackageType = (NativeDBString)value;
                OnPropertyChanged(nameof(PackageType));
            }
        }

        /// <summary>
        /// These overrides only return the base value, so their sole effect is the Browsable(false)
        /// attribute, which keeps them out of property lists and grids that honor it.
        /// </summary>
        [Browsable(false)]
        public override Packaging WrappedValue => base.WrappedValue;

        [Browsable(false)]
        public RowViewModelStatus ContentStatus
        {
            get => _contentStatus;
            set
            {
                if (_contentStatus == value)
                    return;
                _contentStatus = value;
                OnPropertyChanged();
            }
        }
        [Browsable(false)]
        public long? ContentId => _source?.ReadyCloudId;

        [Browsable(false)]
        public com.nortetor.cordage.packagings.Packaging CordagePackaging => _source?.CordagePackaging;

        [Browsable(false)]
        public override bool IsEmpty => base.IsEmpty;
        [Browsable(false)]
        public bool IsSynchronized
        {
            get => _isSynchronized;
            set
            {
                if (_isSynchronized == value)
                    return;
                _isSynchronized = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Chains with a null source, so SubscribeSourceEvents returns early and the text
        /// properties read back null.
        /// </summary>
        public PackagingViewModel() : this(null) { }

        /// <summary>
        /// Each row builds its own list of package types when it is constructed.
        /// </summary>
        public List<string> PackageTypeList { get; } = PackageTypes.GetPackageTypes();

        public PackagingViewModel(Packaging source) : base(source)
        {
            // The base raises SourceChanged when the wrapped record is replaced, and the handler
            // moves the record subscription from the old record to the new one.
            SourceChanged += PackagingViewModel_SourceChanged;
            SubscribeSourceEvents(source);
        }

        private void PackagingViewModel_SourceChanged(object sender, object oldSource, object newSource)
        {
            UnsubscribeSourceEvents(oldSource as Packaging);
            SubscribeSourceEvents(newSource as Packaging);
        }

        protected virtual void SubscribeSourceEvents(Packaging packaging)
        {
            if (packaging == null)
                return;
            // Removing the handler first keeps it attached at most once, even if the same record
            // is subscribed again.
            UnsubscribeSourceEvents(packaging);
            packaging.SourceChanged += WrappedPackaging_SourceChanged;
        }
        protected virtual void UnsubscribeSourceEvents(Packaging packaging)
        {
            if (packaging == null)
                return;
            packaging.SourceChanged -= WrappedPackaging_SourceChanged;
        }

        private void WrappedPackaging_SourceChanged(object sender, object oldSource, object newSource)
        {
            // Replacing the wrapped record itself does not set this flag; only the record's own
            // SourceChanged does, and the table view model's RemoveSynchronizedFlags clears it.
            IsSynchronized = true;
        }
    }
}
