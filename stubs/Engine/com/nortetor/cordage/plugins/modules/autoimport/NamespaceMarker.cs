// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.plugins.modules.autoimport, which the program imports but uses no type of.
namespace com.nortetor.cordage.plugins.modules.autoimport
{
    internal static class NamespaceMarker
    {
    }
}
