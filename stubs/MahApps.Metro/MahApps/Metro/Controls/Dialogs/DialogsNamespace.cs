// Stand-in for MahApps.Metro: the program imports the namespace MahApps.Metro.Controls.Dialogs but
// uses none of its types; this internal type only makes the namespace exist.
namespace MahApps.Metro.Controls.Dialogs
{
    internal static class DialogsNamespace
    {
    }
}
