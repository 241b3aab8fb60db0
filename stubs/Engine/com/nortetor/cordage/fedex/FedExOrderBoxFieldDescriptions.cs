// Stand-in for the shipping engine (com.nortetor.*): the FedEx hazardous-materials options of a box, as field descriptions.
using com.nortetor.cordage.data;

namespace com.nortetor.cordage.fedex
{
    public static class FedExOrderBoxFieldDescriptions
    {
        private static readonly FieldDescription hazardousAuthorization = new FieldDescription("hazardousAuthorization");
        private static readonly FieldDescription hazardousCargoAircraftOnly = new FieldDescription("hazardousCargoAircraftOnly");
        private static readonly FieldDescription hazardousCustomerSuppliedLabelText = new FieldDescription("hazardousCustomerSuppliedLabelText");
        private static readonly FieldDescription hazardousEmergencyContactNumber = new FieldDescription("hazardousEmergencyContactNumber");
        private static readonly FieldDescription hazardousHazardClass = new FieldDescription("hazardousHazardClass");
        private static readonly FieldDescription hazardousId = new FieldDescription("hazardousId");
        private static readonly FieldDescription hazardousIncludeSpecialProvisions = new FieldDescription("hazardousIncludeSpecialProvisions");
        private static readonly FieldDescription hazardousInnerQuantityAmount = new FieldDescription("hazardousInnerQuantityAmount");
        private static readonly FieldDescription hazardousInnerQuantityType = new FieldDescription("hazardousInnerQuantityType");
        private static readonly FieldDescription hazardousInnerQuantityUnits = new FieldDescription("hazardousInnerQuantityUnits");
        private static readonly FieldDescription hazardousLabelText = new FieldDescription("hazardousLabelText");
        private static readonly FieldDescription hazardousLabelTextOptionType = new FieldDescription("hazardousLabelTextOptionType");
        private static readonly FieldDescription hazardousMaterials = new FieldDescription("hazardousMaterials");
        private static readonly FieldDescription hazardousOfferor = new FieldDescription("hazardousOfferor");
        private static readonly FieldDescription hazardousPackingGroup = new FieldDescription("hazardousPackingGroup");
        private static readonly FieldDescription hazardousPackingInstructions = new FieldDescription("hazardousPackingInstructions");
        private static readonly FieldDescription hazardousPercentage = new FieldDescription("hazardousPercentage");
        private static readonly FieldDescription hazardousProperShippingName = new FieldDescription("hazardousProperShippingName");
        private static readonly FieldDescription hazardousQuantityAmount = new FieldDescription("hazardousQuantityAmount");
        private static readonly FieldDescription hazardousQuantityType = new FieldDescription("hazardousQuantityType");
        private static readonly FieldDescription hazardousQuantityUnits = new FieldDescription("hazardousQuantityUnits");
        private static readonly FieldDescription hazardousRadioactivityUnitOfMeasure = new FieldDescription("hazardousRadioactivityUnitOfMeasure");
        private static readonly FieldDescription hazardousRadionuclide = new FieldDescription("hazardousRadionuclide");
        private static readonly FieldDescription hazardousRadionuclideActivity = new FieldDescription("hazardousRadionuclideActivity");
        private static readonly FieldDescription hazardousRadionuclideChemicalForm = new FieldDescription("hazardousRadionuclideChemicalForm");
        private static readonly FieldDescription hazardousRadionuclideExceptedPackagingIsReportableQuantity = new FieldDescription("hazardousRadionuclideExceptedPackagingIsReportableQuantity");
        private static readonly FieldDescription hazardousRadionuclidePhysicalForm = new FieldDescription("hazardousRadionuclidePhysicalForm");
        private static readonly FieldDescription hazardousReportableQuantity = new FieldDescription("hazardousReportableQuantity");
        private static readonly FieldDescription hazardousSubsidiaryClasses = new FieldDescription("hazardousSubsidiaryClasses");
        private static readonly FieldDescription hazardousTechnicalName = new FieldDescription("hazardousTechnicalName");

        public static FieldDescription getHazardousAuthorization() => hazardousAuthorization;

        public static FieldDescription getHazardousCargoAircraftOnly() => hazardousCargoAircraftOnly;

        public static FieldDescription getHazardousCustomerSuppliedLabelText() => hazardousCustomerSuppliedLabelText;

        public static FieldDescription getHazardousEmergencyContactNumber() => hazardousEmergencyContactNumber;

        public static FieldDescription getHazardousHazardClass() => hazardousHazardClass;

        public static FieldDescription getHazardousId() => hazardousId;

        public static FieldDescription getHazardousIncludeSpecialProvisions() => hazardousIncludeSpecialProvisions;

        public static FieldDescription getHazardousInnerQuantityAmount() => hazardousInnerQuantityAmount;

        public static FieldDescription getHazardousInnerQuantityType() => hazardousInnerQuantityType;

        public static FieldDescription getHazardousInnerQuantityUnits() => hazardousInnerQuantityUnits;

        public static FieldDescription getHazardousLabelText() => hazardousLabelText;

        public static FieldDescription getHazardousLabelTextOptionType() => hazardousLabelTextOptionType;

        public static FieldDescription getHazardousMaterials() => hazardousMaterials;

        public static FieldDescription getHazardousOfferor() => hazardousOfferor;

        public static FieldDescription getHazardousPackingGroup() => hazardousPackingGroup;

        public static FieldDescription getHazardousPackingInstructions() => hazardousPackingInstructions;

        public static FieldDescription getHazardousPercentage() => hazardousPercentage;

        public static FieldDescription getHazardousProperShippingName() => hazardousProperShippingName;

        public static FieldDescription getHazardousQuantityAmount() => hazardousQuantityAmount;

        public static FieldDescription getHazardousQuantityType() => hazardousQuantityType;

        public static FieldDescription getHazardousQuantityUnits() => hazardousQuantityUnits;

        public static FieldDescription getHazardousRadioactivityUnitOfMeasure() => hazardousRadioactivityUnitOfMeasure;

        public static FieldDescription getHazardousRadionuclide() => hazardousRadionuclide;

        public static FieldDescription getHazardousRadionuclideActivity() => hazardousRadionuclideActivity;

        public static FieldDescription getHazardousRadionuclideChemicalForm() => hazardousRadionuclideChemicalForm;

        public static FieldDescription getHazardousRadionuclideExceptedPackagingIsReportableQuantity() => hazardousRadionuclideExceptedPackagingIsReportableQuantity;

        public static FieldDescription getHazardousRadionuclidePhysicalForm() => hazardousRadionuclidePhysicalForm;

        public static FieldDescription getHazardousReportableQuantity() => hazardousReportableQuantity;

        public static FieldDescription getHazardousSubsidiaryClasses() => hazardousSubsidiaryClasses;

        public static FieldDescription getHazardousTechnicalName() => hazardousTechnicalName;
    }
}
