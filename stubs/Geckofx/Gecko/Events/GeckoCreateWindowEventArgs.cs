// Stand-in for GeckoFX: the arguments of the browser's CreateWindow event (a page asking for a new
// window); Cancel refuses it.
using System.ComponentModel;

namespace Gecko.Events
{
    public class GeckoCreateWindowEventArgs : CancelEventArgs
    {
    }
}
