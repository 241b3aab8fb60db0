// Stand-in for the shipping engine (com.nortetor.*): box rules (effective tracking number, package type, packaging size, insurance).
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.orders
{
    public static class CoreOrderBoxService
    {
        public static DBString getEffectiveTrackingNumber(OrderBox box) => CoreOrderService.AsDBString(box.getTrackingNumber());

        public static DBType getEffectivePackageType(OrderBox box) => box.getPackageType() ?? DBString.UNSET;

        public static DBLength getEffectivePackagingWidth(OrderBox box) => box.getPackagingWidth() ?? DBLength.UNSET;

        public static DBLength getEffectivePackagingHeight(OrderBox box) => box.getPackagingHeight() ?? DBLength.UNSET;

        public static DBLength getEffectivePackagingLength(OrderBox box) => box.getPackagingLength() ?? DBLength.UNSET;

        /// <summary>The insured value is set when the carrier insures a box; the stand-in insures none: unset.</summary>
        public static DBMoney getEffectiveInsuredValue(OrderBox box) => DBMoney.UNSET;

        /// <summary>The carrier's delivery confirmation services; the stand-in knows none.</summary>
        public static string[] getDeliveryConfirmationTypes(OrderBox box) => new string[0];

        /// <summary>The insurance services offered for the box (names); the stand-in knows none.</summary>
        public static java.util.List getAvailableInsuranceTypes(OrderBox box) => new java.util.ArrayList();
    }
}
