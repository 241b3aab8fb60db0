// Stand-in for the shipping engine (com.nortetor.*): migrates the engine's stored settings to the current version.
namespace com.nortetor.cordage.updater
{
    public class CordageUpdater
    {
        /// <summary>The stand-in's settings have one version only: nothing to migrate.</summary>
        public void performInternalUpdates()
        {
        }
    }
}
