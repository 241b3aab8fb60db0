// Stand-in for the shipping engine (com.nortetor.*): holds the engine's view of the running program (paths, ship agent).
namespace com.nortetor.cordage.@base
{
    public sealed class ApplicationProvider
    {
        private static readonly ApplicationProvider instance = new ApplicationProvider();

        private readonly CoreApplication application = new CoreApplication();

        private ApplicationProvider()
        {
        }

        public static ApplicationProvider getInstance() => instance;

        public CoreApplication getApplication() => application;
    }
}
