// Stand-in for GeckoFX: the arguments of the browser's DocumentCompleted event.
using System;

namespace Gecko.Events
{
    public class GeckoDocumentCompletedEventArgs : EventArgs
    {
    }
}
