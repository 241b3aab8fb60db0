using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.MailInnovations
{
    /// <summary>
    /// Mail Innovations options of the selected orders.
    /// </summary>
    public class MailInnovationsOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        public MailInnovationsOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }
    }
}
