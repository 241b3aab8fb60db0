// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.util.dbtypes.storage, which the program imports.
namespace com.nortetor.cordage.util.dbtypes.storage
{
    internal static class StorageNamespace
    {
    }
}
