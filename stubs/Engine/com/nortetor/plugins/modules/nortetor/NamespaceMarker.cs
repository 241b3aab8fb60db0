// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.plugins.modules.nortetor, which the program imports but uses no type of.
namespace com.nortetor.plugins.modules.nortetor
{
    internal static class NamespaceMarker
    {
    }
}
