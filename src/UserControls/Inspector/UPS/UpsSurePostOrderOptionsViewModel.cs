using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.UPS
{
    /// <summary>
    /// UPS SurePost options of the selected orders, shown for UPS orders shipped by SurePost.
    /// </summary>
    public class UpsSurePostOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        public UpsSurePostOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }
    }
}
