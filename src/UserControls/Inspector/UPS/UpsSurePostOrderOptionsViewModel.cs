using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.UPS
{
    /// <summary>
    /// UPS SurePost options of the selected orders, shown for UPS orders shipped by SurePost: the
    /// UPS options, in the same view.
    /// </summary>
    public class UpsSurePostOrderOptionsViewModel : UpsOrderOptionsViewModel
    {
        public UpsSurePostOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }
    }
}
