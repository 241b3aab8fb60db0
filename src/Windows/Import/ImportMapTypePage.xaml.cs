using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for ImportMapTypePage.xaml: the map reads a CSV file or an ODBC source.
    /// </summary>
    public partial class ImportMapTypePage : MapTypePage
    {
        public ImportMapTypePage()
            : base(new ImportMapTypeViewModel())
        {
            InitializeComponent();
        }

        public override bool Navigating(IMap map, byte page)
        {
            ctrlContent.ViewModel.SelectedPage = (ImportMapWizardPages) page;
            return base.Navigating(map, page);
        }
    }
}
