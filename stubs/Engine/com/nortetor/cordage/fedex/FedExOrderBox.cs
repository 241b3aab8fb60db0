// Stand-in for the shipping engine (com.nortetor.*): the FedEx SmartPost options of a box, as field descriptions.
using com.nortetor.cordage.data;

namespace com.nortetor.cordage.fedex
{
    public class FedExOrderBox
    {
        private static readonly FieldDescription smartPostAncillaryEndorsement = new FieldDescription("smartPostAncillaryEndorsement");
        private static readonly FieldDescription smartPostPickupCarrier = new FieldDescription("smartPostPickupCarrier");

        public static FieldDescription getSmartPostAncillaryEndorsementFieldDescription() => smartPostAncillaryEndorsement;

        public static FieldDescription getSmartPostPickupCarrierFieldDescription() => smartPostPickupCarrier;
    }
}
