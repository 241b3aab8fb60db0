// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.core.msg.core, which the program imports.
namespace com.nortetor.cordage.core.msg.core
{
    internal static class MsgCoreNamespace
    {
    }
}
