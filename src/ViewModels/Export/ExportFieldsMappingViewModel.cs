using com.nortetor.cordage.mapwizard;
using ReadyShipper.Enumerators;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Export
{
    /// <summary>
    /// Field steps of the export map wizard: each step names the column each field of one list
    /// of order fields is written to.
    /// </summary>
    public class ExportFieldsMappingViewModel : FieldsMappingViewModel
    {
        public override void Activate(byte page)
        {
            Map?.InitMappings(GetFieldList((ExportMapWizardPages)page));
        }

        public override void SaveMapping()
        {
            Map?.SaveMapping();
        }

        private static LinkDestination[] GetFieldList(ExportMapWizardPages page)
        {
            switch (page)
            {
                case ExportMapWizardPages.ShipAddress: return FieldLists.SHIP_TO;
                case ExportMapWizardPages.BillingAddress: return FieldLists.BILL_TO;
                case ExportMapWizardPages.LineItems: return FieldLists.LINE_ITEMS;
                case ExportMapWizardPages.CustomFields: return FieldLists.CUSTOM_FIELDS;
                default: return FieldLists.ORDER;
            }
        }
    }
}
