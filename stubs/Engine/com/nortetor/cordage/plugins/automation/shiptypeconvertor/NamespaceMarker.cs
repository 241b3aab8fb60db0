// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.plugins.automation.shiptypeconvertor, which the program imports but uses no type of.
namespace com.nortetor.cordage.plugins.automation.shiptypeconvertor
{
    internal static class NamespaceMarker
    {
    }
}
