/*
 * Creates and shows the startup splash image on first access and caches it; an IOException yields
 * null, so a later access tries loading again.
 */
using System.IO;
using System.Windows;

namespace ReadyShipper.Resources
{
    public static class SplashScreenService
    {
        private static SplashScreen _startUpLogo;
        public static SplashScreen StartUpLogo => _startUpLogo = _startUpLogo ?? LoadSplashScreen("/images/rsx-splash-logo.png");

        public static SplashScreen LoadSplashScreen(string resourceName)
        {
            try
            {
                var splashScreen = new SplashScreen(resourceName);
                // Show(false) leaves closing to the caller.
                splashScreen.Show(false);
                return splashScreen;
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
