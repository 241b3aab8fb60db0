using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Export;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export
{
    /// <summary>
    /// Interaction logic for ExportFieldsMappingPage.xaml: one page for the orders, addresses, items
    /// and custom fields steps, told apart by the page number.
    /// </summary>
    public partial class ExportFieldsMappingPage : FieldsMappingPage
    {
        public ExportFieldsMappingPage()
            : base(new ExportFieldsMappingViewModel())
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
