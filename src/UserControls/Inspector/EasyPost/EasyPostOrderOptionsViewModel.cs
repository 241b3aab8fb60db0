using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.EasyPost
{
    /// <summary>
    /// Options of the selected orders for the carriers shipped through EasyPost.
    /// </summary>
    public class EasyPostOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        public EasyPostOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }
    }
}
