/*
 * Sets up a box row of the inspector: it builds one option panel per carrier over the boxes and
 * issues it is given, and adds two commands that open settings pages. It then subscribes to box
 * and property changes. Later BoxNumber changes are copied to every panel, so all of them follow
 * the row's box position. The row's ship via is applied as the last step.
 */
using ReadyShipper.Commands;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Inspector.EasyPost;
using ReadyShipper.UserControls.Inspector.Fedex;
using ReadyShipper.UserControls.Inspector.FedexSmartPost;
using ReadyShipper.UserControls.Inspector.MailInnovations;
using ReadyShipper.UserControls.Inspector.PitneyBowes;
using ReadyShipper.UserControls.Inspector.UPS;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Windows.Settings;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public partial class BoxDetailsViewModel
    {
        /// <summary>
        /// Every carrier panel of the row works on the same boxes and issues as the row, and
        /// the panel of the given ship via is shown first. Item rows follow the boxes.
        /// </summary>
        public BoxDetailsViewModel(BulkObservableCollection<Box> boxes, string shipVia,
                                   ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(boxes, issues)
        {
            _issues = issues;
            _itemDetails = new BulkObservableCollection<OrderItemDetailsViewModel>();

            // The six panels are built over the same boxes and issues arguments as the row itself.
            FedexBoxOptionsViewModel = new FedexBoxOptionsViewModel(boxes, issues);
            PitneyBowesOrderBoxOptions = new PitneyBowesBoxOptionsViewModel(boxes, issues);
            EasyPostOrderBoxOptionsViewModel = new EasyPostOrderBoxOptionsViewModel(boxes, issues);
            _fedexSmartPostOrderBoxOptionsViewModel = new FedexSmartPostBoxOptionsViewModel(boxes, issues);
            UpsBoxOptionsViewmodel = new UpsBoxOptionsViewModel(boxes, issues);
            _mailInnovationsOrderBoxOptionsViewModel = new MailInnovationsBoxOptionsViewModel(boxes, issues);

            // Each command opens the settings window as a dialog, on the Packaging page or the
            // Insurance page.
            OpenPackagingsCommand = new RelayCommand(() => SettingsWindow.Instance.ShowDialogAndGoToPackaging());
            OpenInsuranceSettingsWindowCommand = new RelayCommand(() => SettingsWindow.Instance.ShowDialogAndGoToInsurance());

            boxes.CollectionChanged += Boxes_CollectionChanged;
            boxes.ItemPropertyChanged += Boxes_ItemPropertyChanged;
            PropertyChanged += BoxDetailsViewModel_PropertyChanged;
            // The carrier panels stand for the same box position, so they flag the issues of the
            // same boxes.
            PropertyChanged += (sender, e) =>
            {
                // Only a BoxNumber change is passed on. For example, setting the row to 2 sets all
                // six panels to 2, so each panel flags only issues whose VisibleBoxNumber is 2.
                if (e.PropertyName != nameof(BoxNumber))
                    return;
                // The array is built again on each change from the current property values, so the
                // panels the properties hold at that moment are the ones updated.
                foreach (var options in new InspectorBoxSectionViewModel[]
                         {
                             FedexBoxOptionsViewModel, PitneyBowesOrderBoxOptions, EasyPostOrderBoxOptionsViewModel,
                             _fedexSmartPostOrderBoxOptionsViewModel, UpsBoxOptionsViewmodel,
                             _mailInnovationsOrderBoxOptionsViewModel
                         })
                    options.BoxNumber = BoxNumber;
            };

            // Called after the panels, commands and handlers have all been set up.
            ApplyShipVia(shipVia);
        }
    }
}
