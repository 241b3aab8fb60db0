using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.PitneyBowes
{
    /// <summary>
    /// Pitney Bowes options of the boxes at one position of the selected orders.
    /// </summary>
    public class PitneyBowesBoxOptionsViewModel : InspectorBoxSectionViewModel
    {
        public PitneyBowesBoxOptionsViewModel(BulkObservableCollection<Box> boxes, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(boxes, issues)
        {
        }
    }
}
