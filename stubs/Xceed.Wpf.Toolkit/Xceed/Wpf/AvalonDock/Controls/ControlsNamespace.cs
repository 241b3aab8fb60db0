// Stand-in for Xceed AvalonDock: the program imports the namespace Xceed.Wpf.AvalonDock.Controls but uses none of its
// types; this internal type only makes the namespace exist.
namespace Xceed.Wpf.AvalonDock.Controls
{
    internal static class ControlsNamespace
    {
    }
}
