// Stand-in for the shipping engine (com.nortetor.*): backs settings up to the cloud order service and restores them; no server is reached.
namespace com.nortetor.cordage.readycloud
{
    public class CloudFileService
    {
        public static void create()
        {
            throw CloudUnreachable.Error();
        }

        /// <summary>The backups kept at the service; none can be listed without it.</summary>
        public static java.util.List list()
        {
            throw CloudUnreachable.Error();
        }

        public static void prepareForRestore(string token, CloudFile file)
        {
            throw CloudUnreachable.Error();
        }

        public static void restoreSettings(CloudFile file)
        {
            throw CloudUnreachable.Error();
        }
    }
}
