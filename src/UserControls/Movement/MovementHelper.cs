/*
 * Finds the MainWindow above the given element in the visual tree and toggles its movement mode,
 * doing nothing when there is none.
 */
using System.Windows;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.UserControls.Movement
{
    public static class MovementHelper
    {
        public static void SwitchMovementMode(DependencyObject userControl)
        {
            var mainWindow = UtilsHelper.FindVisualParent<MainWindow>(userControl);
            mainWindow?.SwitchMovementMode();
        }
    }
}
