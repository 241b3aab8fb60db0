// Stand-in for the shipping engine (com.nortetor.*): builds the claim form data for an insured box.
using com.nortetor.cordage.insurance.insureshield.ws;
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.insurance.insureshield
{
    public static class InsureShieldService
    {
        /// <summary>A claim with blank details; the policy and shipment figures come from the insurer, which the stand-in never asks.</summary>
        public static CreateClaim createClaimData(OrderBox box) => new CreateClaim(new ClaimDetails());
    }
}
