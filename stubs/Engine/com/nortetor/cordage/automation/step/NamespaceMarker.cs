// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.automation.step, which the program imports but uses no type of.
namespace com.nortetor.cordage.automation.step
{
    internal static class NamespaceMarker
    {
    }
}
