// Stand-in for the shipping engine (com.nortetor.*): what a label's reference field is filled with by default.
namespace com.nortetor.cordage.config
{
    public sealed class ReferenceDefaultContent
    {
        private ReferenceDefaultContent()
        {
        }
    }
}
