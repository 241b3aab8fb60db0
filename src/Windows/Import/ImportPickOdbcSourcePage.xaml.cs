/*
 * ODBC source step of the import wizard, built on the shared ODBC page with an import-specific
 * view model. Navigating records the current import step in ctrlContent before letting the base
 * page decide.
 */
using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for ImportPickOdbcSourcePage.xaml
    /// </summary>
    public partial class ImportPickOdbcSourcePage: OdbcPage
    {
        public ImportPickOdbcSourcePage()
          : base(new ImportPickOdbcSourceViewModel())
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
