// Stand-in for the shipping engine (com.nortetor.*): the placeholder account used where no carrier account is chosen.
using com.nortetor.cordage.noneship;

namespace com.nortetor.cordage.legacyupsonline
{
    public sealed class NoUPSAccount : UPSAccount
    {
        private static NoUPSAccount instance;

        private NoUPSAccount()
        {
        }

        /// <summary>The one placeholder account, whatever module is handed in.</summary>
        public static NoUPSAccount getInstance(NoneShipModule module) => instance ?? (instance = new NoUPSAccount());
    }
}
