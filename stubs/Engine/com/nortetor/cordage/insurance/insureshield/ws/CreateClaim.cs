// Stand-in for the shipping engine (com.nortetor.*): an insurance claim to be filed (policy number and claim details).
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.insurance.insureshield.ws
{
    public class CreateClaim
    {
        private readonly ClaimDetails _claimDetails;

        public CreateClaim()
        {
        }

        public CreateClaim(ClaimDetails claimDetails)
        {
            _claimDetails = claimDetails;
        }

        /// <summary>Null on a blank claim.</summary>
        public ClaimDetails getClaimDetails() => _claimDetails;

        /// <summary>The policy number comes from the insurer, which the stand-in never asks: unset.</summary>
        public DBString getPolicyNumber() => DBString.UNSET;
    }
}
