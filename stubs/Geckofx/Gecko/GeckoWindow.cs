// Stand-in for GeckoFX: the window of a browser, giving access to its DOM window.
namespace Gecko
{
    public class GeckoWindow
    {
        internal GeckoWindow(object domWindow)
        {
            DomWindow = domWindow;
        }

        public object DomWindow { get; }
    }
}
