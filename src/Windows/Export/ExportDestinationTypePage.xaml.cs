using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Export;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export
{
    /// <summary>
    /// Interaction logic for ExportDestinationTypePage.xaml: orders go to a CSV file, an XML file or
    /// an ODBC table.
    /// </summary>
    public partial class ExportDestinationTypePage : MapTypePage
    {
        public ExportDestinationTypePage()
            : base(new ExportMapTypeViewModel())
        {
            InitializeComponent();
        }

        public override bool Navigating(IMap map, byte page)
        {
            ctrlContent.ViewModel.SelectedPage = (ExportMapWizardPages) page;
            return base.Navigating(map, page);
        }
    }
}
