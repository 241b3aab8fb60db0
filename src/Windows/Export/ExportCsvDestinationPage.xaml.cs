using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Export;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export
{
    /// <summary>
    /// Interaction logic for ExportCsvDestinationPage.xaml: how the file is written; the file itself
    /// is chosen when exporting.
    /// </summary>
    public partial class ExportCsvDestinationPage : MapTypePage
    {
        public ExportCsvDestinationPage()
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
