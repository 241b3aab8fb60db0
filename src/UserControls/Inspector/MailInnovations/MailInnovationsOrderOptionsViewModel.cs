using ReadyShipper.Model;
using ReadyShipper.UserControls.Inspector.UPS;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.MailInnovations
{
    /// <summary>
    /// Mail Innovations options of the selected orders: the UPS options of a Mail Innovations
    /// order, with Saturday delivery.
    /// </summary>
    public class MailInnovationsOrderOptionsViewModel : UpsOrderOptionsViewModel
    {
        public MailInnovationsOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }

        public bool UpsSaturdayDelivery
        {
            get { return GetValue<bool>("UpsSaturdayDelivery"); }
            set { if (UpsSaturdayDelivery == value) return; SetValue(value, "UpsSaturdayDelivery"); OnPropertyChanged(); }
        }

        public bool IsUpsSaturdayDeliverySet
        {
            get { return IsSet<bool?>("IsUpsSaturdayDeliverySet"); }
        }
    }
}
