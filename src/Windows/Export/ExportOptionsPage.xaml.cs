/*
 * Options step of the export map wizard: on each navigation it tells its view model which export
 * step is showing, then returns the base options page's own navigation answer.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Export;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export
{
    /// <summary>
    /// Interaction logic for ExportOptionsPage.xaml: the map's name; Continue saves the map.
    /// </summary>
    public partial class ExportOptionsPage : MapOptionsPage
    {
        public ExportOptionsPage()
            : base(new ExportOptionsViewModel())
        {
            InitializeComponent();
        }

        public override bool Navigating(IMap map, byte page)
        {
            // The step arrives as a byte and is cast to an export step; the cast never fails, even
            // for a byte with no named step.
            ctrlContent.ViewModel.SelectedPage = (ExportMapWizardPages) page;
            return base.Navigating(map, page);
        }
    }
}
