// Stand-in for the shipping engine (com.nortetor.*): how a box's declared value is filled in (a setting kept in Preferences).
namespace com.nortetor.orders
{
    public sealed class DeclaredValueOption
    {
        private DeclaredValueOption()
        {
        }
    }
}
