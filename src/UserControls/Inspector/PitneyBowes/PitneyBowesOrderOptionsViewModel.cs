/*
 * Declares no fields, properties or handlers: the selected orders and the shared issue collection
 * go unchanged to InspectorOrderSectionViewModel, whose members do all the work.
 */
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.PitneyBowes
{
    /// <summary>
    /// Pitney Bowes options of the selected orders.
    /// </summary>
    public class PitneyBowesOrderOptionsViewModel : InspectorOrderSectionViewModel
    {
        public PitneyBowesOrderOptionsViewModel(BulkObservableCollection<Order> orders, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(orders, issues)
        {
        }
    }
}
