// Stand-in for MahApps.Metro: the program imports the namespaces MahApps.Metro.Controls and
// MahApps.Metro.Controls.Dialogs but uses none of their types; this internal type makes both exist.
namespace MahApps.Metro.Controls.Dialogs
{
    internal static class DialogsNamespace
    {
    }
}
