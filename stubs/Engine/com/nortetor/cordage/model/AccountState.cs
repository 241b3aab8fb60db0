// Stand-in for the shipping engine (com.nortetor.*): the state of a carrier account (UPDATED once the carrier answered).
namespace com.nortetor.cordage.model
{
    public sealed class AccountState
    {
        public static readonly AccountState UPDATED = new AccountState("UPDATED");

        private readonly string _name;

        private AccountState(string name)
        {
            _name = name;
        }

        public override string ToString() => _name;
    }
}
