// Stand-in for GeckoFX: names and messages of the engine error codes that the stand-in raises.
using System.Collections.Generic;

namespace Gecko
{
    public static class GeckoErrors
    {
        internal const int NS_ERROR_NOT_IMPLEMENTED = unchecked((int) 0x80004001);
        internal const int NS_ERROR_FACTORY_NOT_REGISTERED = unchecked((int) 0x80040154);

        public static Dictionary<int, string> Messages { get; } = new Dictionary<int, string>
        {
            [NS_ERROR_NOT_IMPLEMENTED] = "No HTML rendering engine is available, so pages cannot be printed or drawn."
        };

        public static Dictionary<int, string> Names { get; } = new Dictionary<int, string>
        {
            [NS_ERROR_NOT_IMPLEMENTED] = nameof(NS_ERROR_NOT_IMPLEMENTED),
            [NS_ERROR_FACTORY_NOT_REGISTERED] = nameof(NS_ERROR_FACTORY_NOT_REGISTERED)
        };
    }
}
