using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using OrderBox = com.nortetor.cordage.orders.OrderBox;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    /// <summary>
    /// Section over the boxes at one position (BoxNumber, zero-based) of the selected orders.
    /// Only the issues of boxes at that position are flagged on its fields.
    /// </summary>
    public abstract class InspectorBoxSectionViewModel : InspectorSectionViewModel<Box>
    {
        private int _boxNumber;

        protected InspectorBoxSectionViewModel()
        {
        }

        protected InspectorBoxSectionViewModel(BulkObservableCollection<Box> boxes,
                                               ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(boxes, issues)
        {
        }

        public int BoxNumber
        {
            get => _boxNumber;
            set
            {
                if (_boxNumber == value)
                    return;
                _boxNumber = value;
                OnPropertyChanged(nameof(BoxNumber));
            }
        }

        public IEnumerable<Box> GetBoxes()
        {
            return GetEntities();
        }

        /// <summary>
        /// The choices of the field that every selected box allows; none without boxes.
        /// </summary>
        protected IEnumerable<string> GetOptions(FieldDescription<OrderBox> fieldDescription)
        {
            var boxes = GetBoxes().ToList();
            if (!boxes.Any())
                return Enumerable.Empty<string>();

            return boxes.Skip(1)
                .Aggregate(fieldDescription.GetOptions(boxes.First().CordageBox),
                           (options, box) => options.Intersect(fieldDescription.GetOptions(box.CordageBox)))
                .ToList();
        }

        protected override bool IsRelatedToIssue(NativeOrderIssue issue)
        {
            return issue.Type == NativeOrderIssue.SubjectType.Box &&
                   issue.VisibleBoxNumber == BoxNumber &&
                   base.IsRelatedToIssue(issue);
        }
    }
}
