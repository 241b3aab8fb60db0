// Stand-in for GeckoFX: the arguments of the browser's Navigating event; Cancel stops the navigation.
using System;
using System.ComponentModel;

namespace Gecko.Events
{
    public class GeckoNavigatingEventArgs : CancelEventArgs
    {
        public GeckoNavigatingEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }
    }
}
