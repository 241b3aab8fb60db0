/*
 * Loads the inbox folder filter settings from Settings7.Instance into bindable flags and writes
 * them back when they change. The constructor checks the stored billing and shipping short-name
 * lists for each status and copies the three show toggles directly. Only after loading does it
 * subscribe to its own PropertyChanged to set a dirty flag. Save returns immediately unless that
 * flag is set; otherwise it rebuilds both status lists from the flags, writes the toggles, raises
 * FolderFilterChanged and clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ReadyShipper.Model.Shipping;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// Every property below follows the same pattern: setting the value it already holds returns
    /// before OnPropertyChanged, so no notification fires and the view model is not marked as
    /// changed.
    /// </summary>
    public class InboxViewModel : PropertyNotifier
    {
        /// <summary>
        /// True when the Pending billing status is in the stored billing list. Save adds that
        /// status's short name to the list only while this is true.
        /// </summary>
        public bool IsBillingPendingImported
        {
            get => _isBillingPendingImported;
            set
            {
                if (_isBillingPendingImported == value)
                {
                    return;
                }

                _isBillingPendingImported = value;
                OnPropertyChanged(nameof(IsBillingPendingImported));
            }
        }

        public bool IsBillingPaidImported
        {
            get => _isBillingPaidImported;
            set
            {
                if (_isBillingPaidImported == value)
                {
                    return;
                }

                _isBillingPaidImported = value;
                OnPropertyChanged(nameof(IsBillingPaidImported));
            }
        }

        public bool IsBillingPartiallyPaidImported
        {
            get => _isBillingPartiallyPaidImported;
            set
            {
                if (_isBillingPartiallyPaidImported == value)
                {
                    return;
                }

                _isBillingPartiallyPaidImported = value;
                OnPropertyChanged(nameof(IsBillingPartiallyPaidImported));
            }
        }

        public bool IsBillingRefundedImported
        {
            get => _isBillingRefundedImported;
            set
            {
                if (_isBillingRefundedImported == value)
                {
                    return;
                }

                _isBillingRefundedImported = value;
                OnPropertyChanged(nameof(IsBillingRefundedImported));
            }
        }

        public bool IsBillingPartiallyRefundedImported
        {
            get => _isBillingPartiallyRefundedImported;
            set
            {
                if (_isBillingPartiallyRefundedImported == value)
                {
                    return;
                }

                _isBillingPartiallyRefundedImported = value;
                OnPropertyChanged(nameof(IsBillingPartiallyRefundedImported));
            }
        }

        public bool IsBillingCanceledImported
        {
            get => _isBillingCanceledImported;
            set
            {
                if (_isBillingCanceledImported == value)
                {
                    return;
                }

                _isBillingCanceledImported = value;
                OnPropertyChanged(nameof(IsBillingCanceledImported));
            }
        }

        /// <summary>
        /// Unknown is stored as a status short name like the others, so orders with Unknown billing
        /// status are included only while this is checked.
        /// </summary>
        public bool IsBillingUnknownImported
        {
            get => _isBillingUnknownImported;
            set
            {
                if (_isBillingUnknownImported == value)
                {
                    return;
                }

                _isBillingUnknownImported = value;
                OnPropertyChanged(nameof(IsBillingUnknownImported));
            }
        }

        /// <summary>
        /// The three shipping flags map to InboxFolderShippingStatuses the same way the billing
        /// flags map to the billing list.
        /// </summary>
        public bool IsShippingUnfulfilled
        {
            get => _isShippingUnfulfilled;
            set
            {
                if (_isShippingUnfulfilled == value)
                {
                    return;
                }

                _isShippingUnfulfilled = value;
                OnPropertyChanged(nameof(IsShippingUnfulfilled));
            }
        }

        public bool IsShippingFulfilled
        {
            get => _isShippingFulfilled;
            set
            {
                if (_isShippingFulfilled == value)
                {
                    return;
                }

                _isShippingFulfilled = value;
                OnPropertyChanged(nameof(IsShippingFulfilled));
            }
        }

        public bool IsShippingPartiallyFulfilled
        {
            get => _isShippingPartiallyFulfilled;
            set
            {
                if (_isShippingPartiallyFulfilled == value)
                {
                    return;
                }

                _isShippingPartiallyFulfilled = value;
                OnPropertyChanged(nameof(IsShippingPartiallyFulfilled));
            }
        }

        /// <summary>
        /// Each of the three show flags maps one-to-one to a boolean setting, with no list
        /// conversion.
        /// </summary>
        public bool IsShowReturns
        {
            get => _isShowReturns;
            set
            {
                if (_isShowReturns == value)
                {
                    return;
                }

                _isShowReturns = value;
                OnPropertyChanged(nameof(IsShowReturns));
            }
        }

        public bool IsShowFba
        {
            get => _isShowFba;
            set
            {
                if (_isShowFba == value)
                {
                    return;
                }

                _isShowFba = value;
                OnPropertyChanged(nameof(IsShowFba));
            }
        }

        public bool IsShowChildMergedOrders
        {
            get => _isShowChildMergedOrders;
            set
            {
                if (_isShowChildMergedOrders == value)
                {
                    return;
                }

                _isShowChildMergedOrders = value;
                OnPropertyChanged(nameof(IsShowChildMergedOrders));
            }
        }

        /// <summary>
        /// Raised only by Save, after all settings have been written, and only when something
        /// changed since the last save.
        /// </summary>
        public event Action FolderFilterChanged;

        /// <summary>
        /// Set by the PropertyChanged handler for any property. It is never cleared when a flag is
        /// toggled back to its loaded value, so off-then-on still counts as a change and Save
        /// writes.
        /// </summary>
        private bool _changed;
        private bool _isBillingPendingImported;
        private bool _isBillingPaidImported;
        private bool _isBillingPartiallyPaidImported;
        private bool _isBillingRefundedImported;
        private bool _isBillingPartiallyRefundedImported;
        private bool _isBillingCanceledImported;
        private bool _isBillingUnknownImported;
        private bool _isShippingUnfulfilled;
        private bool _isShippingFulfilled;
        private bool _isShippingPartiallyFulfilled;
        private bool _isShowReturns;
        private bool _isShowFba;
        private bool _isShowChildMergedOrders;

        public InboxViewModel()
        {
            // Matching is by the status's GetShortName string. For example, if the stored list
            // holds only Paid's short name, IsBillingPaidImported becomes true and the other six
            // billing flags stay false.
            var billingStatuses = Settings7.Instance.InboxFolderBillingStatuses;
            IsBillingPendingImported = billingStatuses.Contains(BillingStatus.Pending.GetShortName());
            IsBillingPaidImported = billingStatuses.Contains(BillingStatus.Paid.GetShortName());
            IsBillingPartiallyPaidImported = billingStatuses.Contains(BillingStatus.PartiallyPaid.GetShortName());
            IsBillingRefundedImported = billingStatuses.Contains(BillingStatus.Refunded.GetShortName());
            IsBillingPartiallyRefundedImported = billingStatuses.Contains(BillingStatus.PartiallyRefunded.GetShortName());
            IsBillingCanceledImported = billingStatuses.Contains(BillingStatus.Cancelled.GetShortName());
            IsBillingUnknownImported = billingStatuses.Contains(BillingStatus.Unknown.GetShortName());

            var shippingStatuses = Settings7.Instance.InboxFolderShippingStatuses;
            IsShippingUnfulfilled = shippingStatuses.Contains(ShippingStatus.Unfulfilled.GetShortName());
            IsShippingFulfilled = shippingStatuses.Contains(ShippingStatus.Fulfilled.GetShortName());
            IsShippingPartiallyFulfilled = shippingStatuses.Contains(ShippingStatus.PartiallyFulfilled.GetShortName());

            IsShowReturns = Settings7.Instance.InboxFolderShowReturns;
            IsShowFba = Settings7.Instance.InboxFolderShowFba;
            IsShowChildMergedOrders = Settings7.Instance.InboxFolderShowChildMergedOrders;

            // Attached after every initial assignment, so loading the stored values does not mark
            // the view model as changed.
            PropertyChanged += (s, args) => { _changed = true; };
        }

        public void Save()
        {
            // With nothing changed, Save writes nothing and FolderFilterChanged is not raised.
            if (!_changed)
            {
                return;
            }

            // Each unchecked status becomes null and is filtered out, so the saved list keeps the
            // fixed order used here. For example, with only Pending and Refunded checked it holds
            // those two short names in that order. With none checked it is an empty list, not
            // null.
            Settings7.Instance.InboxFolderBillingStatuses =
                new List<string>
                    {
                        IsBillingPendingImported ? BillingStatus.Pending.GetShortName() : null,
                        IsBillingPaidImported ? BillingStatus.Paid.GetShortName() : null,
                        IsBillingPartiallyPaidImported ? BillingStatus.PartiallyPaid.GetShortName() : null,
                        IsBillingRefundedImported ? BillingStatus.Refunded.GetShortName() : null,
                        IsBillingPartiallyRefundedImported ? BillingStatus.PartiallyRefunded.GetShortName() : null,
                        IsBillingCanceledImported ? BillingStatus.Cancelled.GetShortName() : null,
                        IsBillingUnknownImported ? BillingStatus.Unknown.GetShortName() : null
                    }
                    .Where(p => p != null)
                    .ToList();

            Settings7.Instance.InboxFolderShippingStatuses =
                new List<string>
                    {
                        IsShippingUnfulfilled ? ShippingStatus.Unfulfilled.GetShortName() : null,
                        IsShippingFulfilled ? ShippingStatus.Fulfilled.GetShortName() : null,
                        IsShippingPartiallyFulfilled ? ShippingStatus.PartiallyFulfilled.GetShortName() : null
                    }
                    .Where(p => p != null)
                    .ToList();

            Settings7.Instance.InboxFolderShowReturns = IsShowReturns;
            Settings7.Instance.InboxFolderShowFba = IsShowFba;
            Settings7.Instance.InboxFolderShowChildMergedOrders = IsShowChildMergedOrders;

            // Raised after both lists and all three toggles are stored, so handlers read the new
            // settings.
            FolderFilterChanged?.Invoke();

            // Cleared last, so calling Save again with no edits in between is a no-op.
            _changed = false;
        }
    }
}
