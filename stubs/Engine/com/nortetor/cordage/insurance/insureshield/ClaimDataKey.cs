// Stand-in for the shipping engine (com.nortetor.*): keys of the optional data sent with an insurance claim.
namespace com.nortetor.cordage.insurance.insureshield
{
    public sealed class ClaimDataKey
    {
        public static readonly ClaimDataKey MERCHANDISE_DESCRIPTION = new ClaimDataKey("MERCHANDISE_DESCRIPTION");
        public static readonly ClaimDataKey DAMAGE_DESCRIPTION = new ClaimDataKey("DAMAGE_DESCRIPTION");
        public static readonly ClaimDataKey IS_REPAIRABLE = new ClaimDataKey("IS_REPAIRABLE");
        public static readonly ClaimDataKey USER_NOTES = new ClaimDataKey("USER_NOTES");

        private readonly string _name;

        private ClaimDataKey(string name)
        {
            _name = name;
        }

        public override string ToString() => _name;
    }
}
