// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.util.criteria, which the program imports.
namespace com.nortetor.cordage.util.criteria
{
    internal static class CriteriaNamespace
    {
    }
}
