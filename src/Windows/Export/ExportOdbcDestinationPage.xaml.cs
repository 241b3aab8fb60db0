using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export
{
    /// <summary>
    /// Interaction logic for ExportOdbcDestinationPage.xaml: the data source and the table the
    /// orders are written into.
    /// </summary>
    public partial class ExportOdbcDestinationPage : OdbcPage
    {
        public ExportOdbcDestinationPage()
            : base(new MapOdbcSourceViewModel())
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
