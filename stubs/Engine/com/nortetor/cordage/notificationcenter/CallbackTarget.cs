// Stand-in for the shipping engine (com.nortetor.*): marks a method NotificationCenter may call back by name.
namespace com.nortetor.cordage.notificationcenter
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class CallbackTarget : System.Attribute
    {
    }
}
