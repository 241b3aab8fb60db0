// Stand-in for the shipping engine (com.nortetor.*): what the rule wizard shows of an action kind (its display name and the DB type of its value).
using System.Collections.Generic;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.automation.step
{
    public class StepMeta
    {
        private static readonly Dictionary<string, StepMeta> Metas = new Dictionary<string, StepMeta>
        {
            { "ShipOrderAction", new StepMeta("Ship", typeof(DBBoolean)) },
            { "PrintOrderAction", new StepMeta("Print", typeof(DBBoolean)) },
            { "SetShipViaOrderAction", new StepMeta("Set Ship Via", typeof(DBString)) },
            { "SetShipTypeOrderAction", new StepMeta("Set Ship Type", typeof(DBString)) },
            { "SetBillingStatusOrderAction", new StepMeta("Set Billing Status", typeof(DBString)) },
            { "SetShippingStatusOrderAction", new StepMeta("Set Shipping Status", typeof(DBString)) },
            { "SetTagsOrderAction", new StepMeta("Set Tags", typeof(DBString)) },
            { "DutiesPayorOrderAction", new StepMeta("Set Duties Payor", typeof(DBString)) },
            { "AsendiaIncotermOrderAction", new StepMeta("Set Asendia Incoterm", typeof(DBString)) },
            { "EasyPostIncotermOrderAction", new StepMeta("Set EasyPost Incoterm", typeof(DBString)) },
            { "SetUpsSimpleRateSizeOrderAction", new StepMeta("Set UPS Simple Rate Size", typeof(DBString)) },
            { "SetOverriddenWeightBoxAction", new StepMeta("Override Box Weight", typeof(DBWeight)) },
            { "SetDeclaredValueBoxAction", new StepMeta("Set Declared Value", typeof(DBString)) },
            { "SetInsuredValueBoxAction", new StepMeta("Set Insured Value", typeof(DBString)) },
            { "SetInsuranceTypeBoxAction", new StepMeta("Set Insurance Type", typeof(DBString)) },
            { "SetDeliveryConfirmationBoxAction", new StepMeta("Set Delivery Confirmation", typeof(DBString)) },
            { "SetDescriptionItemAction", new StepMeta("Set Description", typeof(DBString)) },
            { "SetUnitPriceItemAction", new StepMeta("Set Unit Price", typeof(DBMoney)) },
            { "SetUnitWeightItemAction", new StepMeta("Set Unit Weight", typeof(DBWeight)) },
        };

        private readonly string _displayName;
        private readonly java.lang.Class _valueType;

        private StepMeta(string displayName, java.lang.Class valueType)
        {
            _displayName = displayName;
            _valueType = valueType;
        }

        /// <summary>The meta of an action class; a class the wizard does not know shows its simple name and takes text.</summary>
        public static StepMeta of(java.lang.Class stepClass)
        {
            return Metas.TryGetValue(stepClass.getSimpleName(), out var meta) ? meta : new StepMeta(stepClass.getSimpleName(), typeof(DBString));
        }

        public string getDisplayName() => _displayName;

        /// <summary>The DB type (a DBType class) the action's value is read as.</summary>
        public java.lang.Class getValueType() => _valueType;
    }
}
