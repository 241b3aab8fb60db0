using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.UPS
{
    /// <summary>
    /// UPS options of the selected orders, shown for UPS orders of every ship type but SurePost.
    /// </summary>
    public class UpsOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        public UpsOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }
    }
}
