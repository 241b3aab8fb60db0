/*
 * Holds no state and adds no members: the constructor passes the orders and the shared issue
 * collection straight to InspectorOrderSectionViewModel, which serves the view.
 */
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.Stamps
{
    /// <summary>
    /// Stamps.com options of the selected orders.
    /// </summary>
    public class StampsOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        public StampsOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }
    }
}
