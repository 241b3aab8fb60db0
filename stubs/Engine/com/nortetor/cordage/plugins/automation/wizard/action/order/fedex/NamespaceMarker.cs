// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.plugins.automation.wizard.action.order.fedex, which the program imports but uses no type of.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order.fedex
{
    internal static class NamespaceMarker
    {
    }
}
