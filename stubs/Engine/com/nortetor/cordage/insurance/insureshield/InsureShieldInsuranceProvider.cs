// Stand-in for the shipping engine (com.nortetor.*): files InsureShield claims for insured boxes and checks their status.
using com.nortetor.cordage.insurance.insureshield.ws;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.insurance.insureshield
{
    public interface InsureShieldInsuranceProvider
    {
        bool isClaimCreationAvailable(Order order);

        bool createClaim(OrderBox box, DBString policyNumber, DBDate lossDate, LossCause lossCause, CommodityType commodity, java.util.HashMap additionalData);

        bool isClaimStatusVerificationAvailable(Order order);

        /// <summary>The status of the box's claim; null when there is none.</summary>
        string checkClaimStatus(OrderBox box);

        bool isDocumentUploadingAvailable(Order order);

        /// <summary>Sends the file for the review of the box's claim; false when it was not taken.</summary>
        bool uploadClaimDocument(OrderBox box, java.io.File document);
    }
}
