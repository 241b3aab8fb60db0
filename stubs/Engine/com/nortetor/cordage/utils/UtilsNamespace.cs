// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.utils, which the program imports.
namespace com.nortetor.cordage.utils
{
    internal static class UtilsNamespace
    {
    }
}
