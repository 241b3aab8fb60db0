// Stand-in for the shipping engine (com.nortetor.*): an insurance claim to be filed (policy number and claim details).
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.insurance.insureshield.ws
{
    public class CreateClaim
    {
        private readonly ClaimDetails _claimDetails;
        private DBString _policyNumber = DBString.UNSET;

        public CreateClaim()
        {
        }

        public CreateClaim(ClaimDetails claimDetails)
        {
            _claimDetails = claimDetails;
        }

        /// <summary>Null on a blank claim.</summary>
        public ClaimDetails getClaimDetails() => _claimDetails;

        public DBString getPolicyNumber() => _policyNumber;
    }
}
