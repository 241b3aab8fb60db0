/*
 * Adds nothing of its own: the constructor passes the selected orders and the shared issue
 * collection unchanged to InspectorOrderSectionViewModel, which does all the reading and writing.
 */
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.Endicia
{
    /// <summary>
    /// Endicia options of the selected orders.
    /// </summary>
    public class EndiciaOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        public EndiciaOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }
    }
}
