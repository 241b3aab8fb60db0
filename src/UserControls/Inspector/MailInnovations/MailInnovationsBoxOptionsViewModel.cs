/*
 * Exposes the USPS non-machinable box flag for Mail Innovations as a nullable bool. It is stored
 * through the base class's keyed GetValue and SetValue, with an IsSet flag and a change
 * notification raised only when the value differs.
 */
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.MailInnovations
{
    public class MailInnovationsBoxOptionsViewModel : InspectorBoxSectionViewModel
    {
        public bool? USPSNonMachinable
        {
            get
            {
                return this.GetValue<bool?>("USPSNonMachinable", nameof(USPSNonMachinable));
            }
            set
            {
                // This uses lifted nullable equality. Setting null over null returns early, while
                // setting false over null is a change and is stored.
                if (this.USPSNonMachinable == value)
                    return;
                this.SetValue(value, "USPSNonMachinable");
                this.OnPropertyChanged("USPSNonMachinable");
            }
        }

        public bool IsUSPSNonMachinableSet => this.IsSet<bool?>("IsUSPSNonMachinableSet", "IsUSPSNonMachinableSet");

        public MailInnovationsBoxOptionsViewModel()
        {
        }

        public MailInnovationsBoxOptionsViewModel(BulkObservableCollection<Box> boxes, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(boxes, issues)
        {
        }
    }
}
