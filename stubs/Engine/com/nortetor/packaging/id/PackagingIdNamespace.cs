// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.packaging.id, which the program imports.
namespace com.nortetor.packaging.id
{
    internal static class PackagingIdNamespace
    {
    }
}
