/*
 * Fields-mapping step of the import wizard, reusing the shared mapping page with an
 * import-specific view model. On navigation it first records the current import step in
 * ctrlContent, then defers to the base page. A copy handler fills bill-to fields from ship-to.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for ImportFieldsMappingPage.xaml
    /// </summary>
    public partial class ImportFieldsMappingPage: FieldsMappingPage
    {
        public ImportFieldsMappingPage()
          : base(new ImportFieldsMappingViewModel())
        {
            InitializeComponent();
        }

        public override bool Navigating(IMap map, byte page)
        {
            ctrlContent.ViewModel.SelectedPage = (ImportMapWizardPages) page;
            return base.Navigating(map, page);
        }

        /// <summary>
        /// The base ViewModel is cast to the import type, which holds because the constructor
        /// passes an ImportFieldsMappingViewModel.
        /// </summary>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        protected void CopyButtonClickedHandler(object sender, CancelEventArgs args)
        {
            ((ImportFieldsMappingViewModel) ViewModel).CopyShipToIntoBillTo();
        }
    }
}
