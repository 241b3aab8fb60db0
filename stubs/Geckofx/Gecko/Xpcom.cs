// Stand-in for GeckoFX (a browser engine, here without one): the XPCOM entry points.
using System.Runtime.InteropServices;

namespace Gecko
{
    public static class Xpcom
    {
        private const string PrintSettingsServiceContractId = "@mozilla.org/gfx/printsettings-service;1";

        /// <summary>The real engine loads its runtime from binDirectory; the stand-in has none to load.</summary>
        public static void Initialize(string binDirectory)
        {
        }

        /// <summary>Only the print settings service is registered.</summary>
        public static T GetService<T>(string contractID) where T : class
        {
            var service = contractID == PrintSettingsServiceContractId ? PrintSettingsService.Instance : null;
            return service as T ?? throw new COMException($"No service registered for {contractID}.",
                GeckoErrors.NS_ERROR_FACTORY_NOT_REGISTERED);
        }

        /// <summary>The object as T, or null when it does not implement T.</summary>
        public static T QueryInterface<T>(object obj) where T : class
        {
            return obj as T;
        }
    }
}
