/*
 * Exposes a DHL customs-declarable flag for the inspector's order section. The flag is read and
 * written through the base class's GetValue and SetValue, keyed by property name, and an
 * IFieldDescription is offered alongside it. The setter returns early when the value is unchanged,
 * so a repeated assignment raises no change notification.
 */
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.Dhl
{
    public class DhlOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        /// <summary>
        /// Parameterless constructor that supplies no orders or issues of its own.
        /// </summary>
        public DhlOrderOptionsViewModel()
        {
        }

        public DhlOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues) : base(orders, issues)
        {
        }

        public bool DhlCustomsDeclarable
        {
            get => GetValue<bool>(nameof(DhlCustomsDeclarable), nameof(DhlCustomsDeclarable));
            set
            {
                if (DhlCustomsDeclarable == value)
                {
                    return;
                }

                SetValue(value, nameof(DhlCustomsDeclarable));
                // Raised only after SetValue, so listeners that re-read the property see the new
                // value.
                OnPropertyChanged(nameof(DhlCustomsDeclarable));
            }
        }

        public bool IsDhlCustomsDeclarableSet => IsSet<bool?>(nameof(IsDhlCustomsDeclarableSet), nameof(IsDhlCustomsDeclarableSet));

        // ReSharper disable once UnusedMember.Global
        public IFieldDescription FdCustomsDeclarable => DhlFieldDescriptions.Order.CustomsDeclarable;
    }
}
