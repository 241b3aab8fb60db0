// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.core.rest, which the program imports.
namespace com.nortetor.cordage.core.rest
{
    internal static class RestNamespace
    {
    }
}
