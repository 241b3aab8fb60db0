using com.nortetor.cordage.mapwizard;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Import
{
    /// <summary>
    /// Field steps of the import map wizard: each step links the source columns to one list of
    /// order fields. The billing step can copy the ship-to links.
    /// </summary>
    public class ImportFieldsMappingViewModel : FieldsMappingViewModel
    {
        public override void Activate(byte page)
        {
            var wizardPage = (ImportMapWizardPages)page;
            IsCopyEnabled = wizardPage == ImportMapWizardPages.BillingAddress;
            Map?.InitMappings(GetFieldList(wizardPage));
        }

        public override void SaveMapping()
        {
            Map?.SaveMapping();
        }

        /// <summary>
        /// The address lists hold the same fields in the same order, so each billing field takes
        /// the column of the ship-to field at its place.
        /// </summary>
        public void CopyShipToIntoBillTo()
        {
            if (!(Map is OrderMap map))
                return;
            var cordageMap = (com.nortetor.cordage.plugins.ordermaps.OrderMap)map;
            for (var i = 0; i < FieldLists.BILL_TO.Length && i < FieldLists.SHIP_TO.Length; i++)
            {
                var sourceHeader = map.GetSourceHeader(FieldLists.SHIP_TO[i], 0);
                cordageMap.define(FieldLists.BILL_TO[i], sourceHeader == OrderMap.NoneChoice ? null : sourceHeader);
            }
            map.InitMappings(FieldLists.BILL_TO);
        }

        private static LinkDestination[] GetFieldList(ImportMapWizardPages page)
        {
            switch (page)
            {
                case ImportMapWizardPages.ShipToAddress: return FieldLists.SHIP_TO;
                case ImportMapWizardPages.ShipFromAddress: return FieldLists.SHIP_FROM;
                case ImportMapWizardPages.BillingAddress: return FieldLists.BILL_TO;
                case ImportMapWizardPages.LineItems: return FieldLists.LINE_ITEMS;
                case ImportMapWizardPages.CustomFields: return FieldLists.CUSTOM_FIELDS;
                default: return FieldLists.ORDER;
            }
        }
    }
}
