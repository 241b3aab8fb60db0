using System.Collections.ObjectModel;
using ReadyShipper.Enumerators;
using ReadyShipper.Utils.Collections;

namespace ReadyShipper.ViewModels.Reports
{
    public abstract partial class ReportViewModel
    {
        /// <summary>
        /// The range list starts with the default entry; the Selection entry follows it while the
        /// owner has a selection, and each report appends its own entries.
        /// </summary>
        protected ReportViewModel(IReportOwner owner)
        {
            _owner = owner;
            _selectionRangeTypeItem = new RangeTypeItem(ReportRangeType.Selection);
            RangeTypes = new ObservableCollection<RangeTypeItem> { new RangeTypeItem(ReportRangeType.None) };
            if (owner.HasAnySelection)
            {
                RangeTypes.Add(_selectionRangeTypeItem);
            }

            Tags = new BulkObservableCollection<string>();
            Tags.CollectionChanged += Tags_CollectionChanged;

            PropertyChanged += ReportViewModel_PropertyChanged;
            owner.PropertyChanged += Owner_PropertyChanged;
        }
    }
}
