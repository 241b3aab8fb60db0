// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.plugins.modules.reports.pickreport, which the program imports but uses no type of.
namespace com.nortetor.cordage.plugins.modules.reports.pickreport
{
    internal static class NamespaceMarker
    {
    }
}
