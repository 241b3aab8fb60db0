// Stand-in for the shipping engine (com.nortetor.*): a posted notification with the object it carries.
namespace com.nortetor.cordage.notificationcenter
{
    public class Notification
    {
        private readonly object _object;

        public Notification(object obj)
        {
            _object = obj;
        }

        public object getObject() => _object;
    }
}
