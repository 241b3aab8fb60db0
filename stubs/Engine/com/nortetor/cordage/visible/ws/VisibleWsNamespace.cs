// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.visible.ws, which the program imports.
namespace com.nortetor.cordage.visible.ws
{
    internal static class VisibleWsNamespace
    {
    }
}
