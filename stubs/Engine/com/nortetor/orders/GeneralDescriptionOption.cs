// Stand-in for the shipping engine (com.nortetor.*): how a box description is filled in (a setting kept in Preferences).
namespace com.nortetor.orders
{
    public sealed class GeneralDescriptionOption
    {
        private GeneralDescriptionOption()
        {
        }
    }
}
